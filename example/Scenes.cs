// The host's part of the start. Unity builds "CarSelect" and "Game" from scene files, which are not
// written: this builds the objects their real classes need, with blank placeholders where art would
// be, sets their fields as the inspector would, runs the frames, and plays the engine's physics part
// by sending OnTriggerEnter when the bike reaches a trigger.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The rider's bones as createRagDoll finds them; each path also makes its parents.
    /// </summary>
    private static readonly string[] Bones =
    {
        "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 Head",
        "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm",
        "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm",
        "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 L Thigh/Bip01 L Calf",
        "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 R Thigh/Bip01 R Calf",
    };

    /// <summary>
    /// The cars of the menu, and the bikes of the race in the same order.
    /// </summary>
    public static readonly (string name, int price)[] Cars = { ("Classic", 0), ("Racer", 1500), ("Downhill", 3000) };

    private static int built;
    private static readonly HashSet<Collider> touching = new HashSet<Collider>();

    /// <summary>
    /// Runs frames of step seconds for the given time. Before each, a scene the game has loaded is
    /// built; after each, a trigger that the bike has come within 3 m of gets OnTriggerEnter.
    /// </summary>
    public static void Run(float seconds, float step = 0.05f)
    {
        for (int frames = (int)System.Math.Round(seconds / step); frames > 0; frames--)
        {
            Scene scene = SceneManager.GetActiveScene();
            if (scene.handle != built)
            {
                built = scene.handle;
                if (scene.name == "CarSelect") BuildCarSelect();
                if (scene.name == "Game") BuildGame();
            }
            Host.Frame(step);
            GameObject bike = GameObject.FindGameObjectWithTag("Player");
            if (!bike) continue;
            foreach (Collider trigger in Object.FindObjectsOfType<Collider>().Where(c => c.gameObject != bike))
            {
                if (Vector3.Distance(trigger.transform.position, bike.transform.position) >= 3f) touching.Remove(trigger);
                else if (touching.Add(trigger)) trigger.SendMessage("OnTriggerEnter", bike.GetComponent<Collider>());
            }
        }
    }

    public static UIManager BuildCarSelect()
    {
        New("AdManager").AddComponent<AdManager>();
        UIManager ui = New("UIManager").AddComponent<UIManager>();
        ui.Orbit = New("Main Camera").AddComponent<bl_CameraOrbit>();
        ui.Loader = New("SceneLoader").AddComponent<bl_SceneLoader>();
        ui.Header = New("Header");
        ui.PlayerCashTexts = new List<Text> { Text("Cash", ui.Header) };
        ui.BonusMoneyCount = Text("WheelSpins", ui.Header);
        ui.MenuPanel = New("MenuPanel");
        ui.LevelsPanel = New("LevelsPanel");
        ui.CarSelectPanel = New("CarSelectPanel");
        ui.MarketPanel = New("MarketPanel");
        ui.SettingsPanel = New("SettingsPanel");
        ui.FortunaWheel = New("FortunaWheel");
        ui.FreeRewardPanel = New("FreeRewardPanel");
        ui.OpenAllCarsPanel = New("OpenAllCarsPanel");
        ui.DeviceLowPanel = Hidden(New("DeviceLowPanel"));
        ui.textCarName = Text("CarName", ui.CarSelectPanel);
        ui.CarPrice = Text("CarPrice", ui.CarSelectPanel);
        ui.CarTurboPrice = Text("CarTurboPrice", ui.CarSelectPanel);
        ui.sliderCarSpeed = New("Speed", ui.CarSelectPanel).AddComponent<Slider>();
        ui.sliderCarBrake = New("Brake", ui.CarSelectPanel).AddComponent<Slider>();
        ui.sliderCarAccel = New("Acceleration", ui.CarSelectPanel).AddComponent<Slider>();
        ui.BtnBuy = New("BtnBuy", ui.CarSelectPanel);
        ui.BtnBuyTurbo = New("BtnBuyTurbo", ui.CarSelectPanel);
        ui.BtnSelect = New("BtnSelect", ui.CarSelectPanel);
        Transform[] previews = Cars.Select((car, i) =>
        {
            GameObject preview = Hidden(New(car.name));
            ItemPrice info = preview.AddComponent<ItemPrice>();
            info.Name = car.name;
            info.Price = car.price;
            info.Speed = info.Brake = info.Acceleration = 5 + i;
            return preview.transform;
        }).ToArray();
        typeof(UIManager).GetField("Targets", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(ui, previews);
        return ui;
    }

    public static GameManager BuildGame()
    {
        New("AdManager").AddComponent<AdManager>();
        PowerUpManager powerUps = New("PowerUpManager").AddComponent<PowerUpManager>();
        powerUps.coinAmount = 100;
        powerUps.extraTimeAmount = 5;
        New("gameScenario").AddComponent<controlHub>();
        GameObject camera = New("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<camSwitcher>();
        GameManager game = New("GameManager").AddComponent<GameManager>();
        game.Loader = New("SceneLoader").AddComponent<bl_SceneLoader>();
        // From each spawn point the goal is drawn again until it is the one at least 150 m away,
        // straight ahead along the road.
        GameObject spawns = New("SpawnPoints");
        game.spawnPointsParent = spawns.transform;
        New("Spawn", spawns, new Vector3(0f, 0f, 0f));
        New("Spawn", spawns, new Vector3(0f, 0f, 160f)).transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        New("Spawn", spawns, new Vector3(0f, 0f, -60f));
        GameObject ragDoll = RagDoll();
        game.bicycles = Cars.Select(car => Bike(car.name, ragDoll)).ToList();
        GameObject goal = New("LevelEnd");
        goal.AddComponent<Collider>();
        goal.AddComponent<LevelEnd>();
        game.levelEnd = Host.Prefab(goal);
        game.mobileControls = New("MobileControls");
        game.GoAnimation = New("GoAnimation");
        game.miniMap = New("MiniMap");
        game.map = game.miniMap.AddComponent<bl_MiniMap>();
        game.gamePanel = New("GamePanel");
        game.moneyTotalText = Text("Money", New("MoneyBox", game.gamePanel));
        game.timeText = Text("Time", New("TimeBox", game.gamePanel));
        game.speedText = Text("Speed", game.gamePanel);
        game.remainingDistanceText = Text("Distance", game.gamePanel);
        game.extraText = Text("Extra", game.gamePanel);
        game.extraText.gameObject.AddComponent<Animator>();
        game.pausePanel = Hidden(New("PausePanel"));
        game.resultsPanel = Hidden(New("ResultsPanel"));
        game.resultsBonusMoney = Text("BonusMoney", game.resultsPanel);
        game.resultsTimeExtra = Text("TimeExtra", game.resultsPanel);
        game.resultsTimeBonus = Text("TimeBonus", game.resultsPanel);
        game.resultsTotalDrift = Text("TotalDrift", game.resultsPanel);
        game.resultsTotalMoney = Text("TotalMoney", game.resultsPanel);
        game.resultsDamageCount = Text("DamageCount", game.resultsPanel);
        game.resultsDamageTotalMoney = Text("DamageTotalMoney", game.resultsPanel);
        game.resultsButtons = Hidden(New("ResultsButtons", game.resultsPanel));
        game.btnReulstsWatchVideo = VideoButton(game.resultsButtons);
        game.gameOverPanel = Hidden(New("GameOverPanel"));
        game.gameOverButtons = Hidden(New("GameOverButtons", game.gameOverPanel));
        game.btnGameOverWatchVideo = VideoButton(game.gameOverButtons);
        GameObject coin = New("Coin", New("PickUp", null, new Vector3(0f, 0f, 80f)));
        coin.AddComponent<MeshRenderer>();
        coin.AddComponent<Collider>();
        coin.AddComponent<PowerUp>().type = PowerUp.Type.Money;
        New("Sparkle", coin);
        return game;
    }

    /// <summary>
    /// A bike prefab, tagged "Player", with its rider: the mesh "Man_111", the bones and the IK targets.
    /// </summary>
    private static GameObject Bike(string name, GameObject ragDoll)
    {
        GameObject bike = New(name);
        bike.tag = "Player";
        bike.AddComponent<Rigidbody>();
        bike.AddComponent<Collider>();
        bike.AddComponent<bicycle_code>();
        GameObject rider = New("Rider", bike);
        rider.AddComponent<Animator>();
        New("Man_111", rider);
        foreach (string bone in Bones) Path(rider.transform, bone);
        biker_logic_mecanim logic = rider.AddComponent<biker_logic_mecanim>();
        logic.bikeRideOn = bike;
        logic.ragDoll = ragDoll;
        logic.distanceToPoi = 10f;
        logic.fakeCharPhysJoint = New("fakeCharPhysJoint", bike).transform;
        logic.camPoint = New("camPoint", bike, new Vector3(0f, 1.6f, 4f)).transform;
        logic.IK_rightHandTarget = New("rightHandle", bike, new Vector3(0.3f, 1.1f, 0.5f)).transform;
        logic.IK_leftHandTarget = New("leftHandle", bike, new Vector3(-0.3f, 1.1f, 0.5f)).transform;
        logic.IK_rightLegTarget = New("rightPedal", bike, new Vector3(0.15f, 0.3f, 0f)).transform;
        logic.IK_leftLegTarget = New("leftPedal", bike, new Vector3(-0.15f, 0.3f, 0f)).transform;
        return Host.Prefab(bike);
    }

    private static GameObject RagDoll()
    {
        GameObject ragDoll = New("ManRiderRagDoll");
        foreach (string bone in Bones) Path(ragDoll.transform, bone);
        return Host.Prefab(ragDoll);
    }

    private static void Path(Transform root, string path)
    {
        foreach (string part in path.Split('/'))
            root = root.Find(part) ?? New(part, root.gameObject).transform;
    }

    public static GameObject New(string name, GameObject parent = null, Vector3 localPosition = default)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.localPosition = localPosition;
        return go;
    }

    private static GameObject Hidden(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    private static Text Text(string name, GameObject parent) => New(name, parent).AddComponent<Text>();

    private static Button VideoButton(GameObject parent)
    {
        Button button = New("WatchVideo", parent).AddComponent<Button>();
        Text("Label", button.gameObject).text = "Watch video";
        return button;
    }
}

/*
 * These tests build objects with Scenes.New and add the game's small components to them. They move
 * the clock frame by frame with Scenes.Run and feed input through the host-set Input stub, or call
 * the collision and trigger handlers directly. Each test then asserts on what the component
 * changed: an animator, a material, an audio source, an animation clip, the race's texts and
 * target time, or the log.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The small components, each on an object of its own or in the race.</summary>
public class ComponentTests : SceneTest
{
    [Fact]
    public void AnimatorPlaySecondTurnsTheAnimatorOnOnceAfterItsDelay()
    {
        GameObject title = Scenes.New("Title");
        Animator animator = title.AddComponent<Animator>();
        title.AddComponent<AnimatorPlaySecond>().startAfterSeconds = 1f;
        // 0.95 s is still short of the 1 s delay, and the next 0.1 s brings the total to 1.05 s,
        // past it.
        Scenes.Run(0.95f);
        Assert.False(animator.enabled);
        Scenes.Run(0.1f);
        Assert.True(animator.enabled);
        // Switching the animator off by hand and running another second checks that the component
        // turns it on only once.
        animator.enabled = false;
        Scenes.Run(1f);
        Assert.False(animator.enabled);
    }

    [Fact]
    public void CharacterTexturePicksOneOfItsTexturesAndAnEmptyListKeepsTheMaterial()
    {
        var textures = new List<Texture> { new Texture(), new Texture() };
        MeshRenderer dressed = Scenes.New("Pedestrian").AddComponent<MeshRenderer>();
        // ToList hands the component its own copy, so the list checked by Assert.Contains is one
        // the component cannot change.
        dressed.gameObject.AddComponent<CharacterTexture>().textures = textures.ToList();
        MeshRenderer plain = Scenes.New("Pedestrian").AddComponent<MeshRenderer>();
        var own = new Texture();
        plain.material.mainTexture = own;
        plain.gameObject.AddComponent<CharacterTexture>().textures = new List<Texture>();
        // One short frame is enough for both components to act.
        Scenes.Run(0.05f);
        Assert.Contains(dressed.material.mainTexture, textures);
        Assert.Same(own, plain.material.mainTexture);
    }

    [Fact]
    public void ClickSoundPlaysTheButtonClickClipOnAClick()
    {
        Button button = Scenes.New("Button").AddComponent<Button>();
        button.gameObject.AddComponent<ClickSound>();
        Scenes.Run(0.05f);
        AudioSource source = button.GetComponent<AudioSource>();
        Assert.Equal("ButtonClick", source.clip.name);
        // Adding the component only loads the clip; it stays silent until the click.
        Assert.False(source.isPlaying);
        // Invoking onClick is how the UI stub stands for a click.
        button.onClick.Invoke();
        Assert.True(source.isPlaying);
    }

    [Fact]
    public void PlayAnimationPlaysTheClipOfTheMouseButtonButNotOverAPlayingOne()
    {
        Animation animation = Scenes.New("Door").AddComponent<Animation>();
        var open = new AnimationClip { length = 1f };
        var close = new AnimationClip { length = 1f };
        animation.AddClip(open, "open");
        animation.AddClip(close, "close");
        animation.gameObject.AddComponent<PlayAnimation>();
        Scenes.Run(0.05f);
        Input.PressMouseButton(0);
        Scenes.Run(0.05f);
        Assert.Same(open, animation.clip);
        // The open clip is 1 s long and has run for only about 0.05 s, so the right button must
        // not replace it.
        Input.PressMouseButton(1);
        Scenes.Run(0.05f);
        Assert.Same(open, animation.clip);
        // About 1.1 s has now passed since open started, past its 1 s length, so the next press
        // can play close.
        Scenes.Run(1f);
        Input.PressMouseButton(1);
        Scenes.Run(0.05f);
        Assert.Same(close, animation.clip);
        Assert.True(animation.isPlaying);
    }

    [Fact]
    public void CollisionsPlayTheirSoundAndTrafficHonksOnlyAtThePlayer()
    {
        GameObject player = Scenes.New("Bike");
        player.tag = "Player";
        PlaySoundOnCollision crate = Scenes.New("Crate").AddComponent<PlaySoundOnCollision>();
        crate.sfxName = "GameOver";
        TrafficCarDamageHorn car = Scenes.New("Car").AddComponent<TrafficCarDamageHorn>();
        Scenes.Run(0.05f);
        crate.OnCollisionEnter(new Collision(car.gameObject));
        Assert.True(Playing("GameOver"));
        Scripts.GetAudioManager().StopAllSFX();
        // A 2D collision plays the same clip, checked again after StopAllSFX silenced the first
        // one.
        crate.OnCollisionEnter2D(new Collision2D());
        Assert.True(Playing("GameOver"));
        // The crate is not tagged Player, so hitting it gives no horn; the player gets either of
        // the two horn clips.
        car.OnCollisionEnter(new Collision(crate.gameObject));
        Assert.False(Playing("CarHorn1") || Playing("CarHorn2"));
        car.OnCollisionEnter(new Collision(player));
        Assert.True(Playing("CarHorn1") || Playing("CarHorn2"));
    }

    [Fact]
    public void APlayerTakingPickUpsGetsMoneyOrTimeAndThePickUpGoes()
    {
        GameManager game = StartRace();
        PowerUp coin = Object.FindObjectOfType<PowerUp>();
        GameObject pickUp = coin.transform.parent.gameObject;
        // A collider without the player's bike leaves the coin shown and the money text empty.
        coin.OnTriggerEnter(Scenes.New("Stone").AddComponent<Collider>());
        Assert.True(coin.GetComponent<MeshRenderer>().enabled);
        Assert.Equal("", game.moneyTotalText.text);
        coin.OnTriggerEnter(Bike.GetComponent<Collider>());
        Assert.Equal("100", game.moneyTotalText.text);
        Assert.True(Playing("GameCoinCollect"));
        Assert.False(coin.GetComponent<MeshRenderer>().enabled);
        Assert.Equal(0, coin.transform.childCount);
        // The pick-up outlives 0.9 s but is gone after 1.05 s, where a destroyed Unity object
        // tests false.
        Scenes.Run(0.9f);
        Assert.True(pickUp);
        Scenes.Run(0.15f);
        Assert.False(pickUp);
        // This object is made under a parent of its own, like the coin, whose transform.parent the
        // test reaches.
        GameObject clock = Scenes.New("Clock", Scenes.New("PickUp"));
        clock.AddComponent<MeshRenderer>();
        PowerUp time = clock.AddComponent<PowerUp>();
        time.type = PowerUp.Type.ExtraTime;
        time.OnTriggerEnter(Bike.GetComponent<Collider>());
        Assert.Equal(23000, game.missionTargetTime);
        Assert.True(Playing("GameTimeCollect"));
    }

    [Fact]
    public void GizmoSpawnDrawsAHalfMetreSphereAtTheSpawnPoint()
    {
        GameObject spawn = Scenes.New("Spawn", null, new Vector3(1f, 2f, 3f));
        spawn.AddComponent<GizmoSpawn>();
        // There is no Scene view to call OnDrawGizmos, so the test sends it by hand; the Gizmos
        // stub logs the sphere it would draw.
        spawn.SendMessage("OnDrawGizmos");
        Assert.Contains(("Gizmos.DrawSphere (1.0, 2.0, 3.0) 0.5", LogType.Log), logs);
    }
}

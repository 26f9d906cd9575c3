 /*
  * Drives a rider character sitting on a bicycle. Each frame, Update copies pitch and yaw from a
  * physics joint onto the rider. It then eases the animator floats "lean" and "moveAlong" toward
  * the steering and mass-shift inputs, which it reads from the controlHub on "gameScenario". It
  * also switches a foot-down layer (3) and a reverse layer (2) by the bike's speed. OnAnimatorIK
  * pins hands and feet to target transforms and turns the head toward lookPoint. When bicycle_code
  * reports a crash, the rider mesh is swapped for a posed ragdoll, and restartBike swaps it back.
  */
 using System;
using UnityEngine;

[Serializable]
public class biker_logic_mecanim:MonoBehaviour
{
	private Animator myAnimator;
	
	private int IK_rightWeight;
	
	private int IK_leftWeight;
	
	/// <summary>
	/// This is a float, unlike the other IK weights, because Update drops it to 0 for foot-down and
	/// then ramps it back by 0.01 per frame.
	/// </summary>
	private float IK_rightLegWeight;
	
	private int IK_leftLegWeight;
	
	/// <summary>
	/// Fed to the "lean" parameter; the input steps stop pushing it once it passes -1 or 1.
	/// </summary>
	private float bikerLeanAngle;
	
	private float bikerMoveAlong;
	
	private float reverseSpeed;
	
	/// <summary>
	/// Chosen each Update between poi01 and camPoint, and read by OnAnimatorIK as the head's
	/// look-at target.
	/// </summary>
	private Transform lookPoint;
	
	public Transform camPoint;
	
	public Transform poi01;
	
	/// <summary>
	/// poi01 becomes the look target only while the rider is closer to it than this distance.
	/// </summary>
	public float distanceToPoi;
	
	public Transform IK_rightHandTarget;
	
	public Transform IK_leftHandTarget;
	
	public Transform IK_rightLegTarget;
	
	public Transform IK_leftLegTarget;
	
	public GameObject ragDoll;
	
	private bool ragdollLaunched;
	
	/// <summary>
	/// Without this joint, Update returns at once, so no input, crash, restart or speed handling
	/// runs.
	/// </summary>
	public Transform fakeCharPhysJoint;
	
	public GameObject bikeRideOn;
	
	private bicycle_code bikeCode;
	
	private GameObject ctrlHub;
	
	private controlHub outsideControls;
	
	/// <summary>
	/// Full weights from the start let the limbs follow their targets on the first IK pass.
	/// </summary>
	public biker_logic_mecanim()
	{
		IK_rightWeight = 1;
		IK_leftWeight = 1;
		IK_rightLegWeight = 1f;
		IK_leftLegWeight = 1;
	}

	public virtual void Start ()
	{
		ctrlHub = GameObject.Find("gameScenario");
		outsideControls = ctrlHub.GetComponent<controlHub>();
		myAnimator = GetComponent<Animator>();
		lookPoint = camPoint;
		bikeCode = bikeRideOn.GetComponent<bicycle_code>();
		// Layer 2 is the reverse layer; it stays off until Update sees slow reversing.
		myAnimator.SetLayerWeight(2, 0f);
	}

	/// <summary>
	/// Unity calls this for each layer that has an IK pass. A limb whose target is null gets no
	/// weights here and is left to the animation. lookPoint is set in Start from camPoint, so Start
	/// must run before the first IK pass.
	/// </summary>
	public virtual void OnAnimatorIK (int layerIndex)
	{
		if (IK_rightHandTarget != null)
		{
			myAnimator.SetIKPositionWeight(AvatarIKGoal.RightHand, IK_rightWeight);
			myAnimator.SetIKRotationWeight(AvatarIKGoal.RightHand, IK_rightWeight);
			myAnimator.SetIKPosition(AvatarIKGoal.RightHand, IK_rightHandTarget.position);
			myAnimator.SetIKRotation(AvatarIKGoal.RightHand, IK_rightHandTarget.rotation);
		}
		if (IK_leftHandTarget != null)
		{
			myAnimator.SetIKPositionWeight(AvatarIKGoal.LeftHand, IK_leftWeight);
			myAnimator.SetIKRotationWeight(AvatarIKGoal.LeftHand, IK_leftWeight);
			myAnimator.SetIKPosition(AvatarIKGoal.LeftHand, IK_leftHandTarget.position);
			myAnimator.SetIKRotation(AvatarIKGoal.LeftHand, IK_leftHandTarget.rotation);
		}
		if (IK_rightLegTarget != null)
		{
			myAnimator.SetIKPositionWeight(AvatarIKGoal.RightFoot, IK_rightLegWeight);
			myAnimator.SetIKRotationWeight(AvatarIKGoal.RightFoot, IK_rightLegWeight);
			myAnimator.SetIKPosition(AvatarIKGoal.RightFoot, IK_rightLegTarget.position);
			myAnimator.SetIKRotation(AvatarIKGoal.RightFoot, IK_rightLegTarget.rotation);
		}
		if (IK_leftLegTarget != null)
		{
			myAnimator.SetIKPositionWeight(AvatarIKGoal.LeftFoot, IK_leftLegWeight);
			myAnimator.SetIKRotationWeight(AvatarIKGoal.LeftFoot, IK_leftLegWeight);
			myAnimator.SetIKPosition(AvatarIKGoal.LeftFoot, IK_leftLegTarget.position);
			myAnimator.SetIKRotation(AvatarIKGoal.LeftFoot, IK_leftLegTarget.rotation);
		}
		myAnimator.SetLookAtPosition(lookPoint.transform.position);
		// A partial weight of 0.35 turns the head only part of the way toward lookPoint.
		myAnimator.SetLookAtWeight(0.35f);
	}

	public virtual void Update ()
	{
		float footDownWeight = 0f;
		if (fakeCharPhysJoint)
		{
			// Pitch and yaw are written in two steps, re-reading the angles between them. This way
			// the yaw write starts from what the transform holds after the pitch write. Roll (z)
			// keeps its own value.
			Vector3 riderAngles = transform.localEulerAngles;
			riderAngles.x = fakeCharPhysJoint.localEulerAngles.x;
			transform.localEulerAngles = riderAngles;
			riderAngles = transform.localEulerAngles;
			riderAngles.y = fakeCharPhysJoint.localEulerAngles.y;
			transform.localEulerAngles = riderAngles;
		}
		else
		{
			return;
		}
		// Lean moves toward the steering input at 8 units per second and snaps to the input once
		// it passes it. Example at 60 fps with input -0.5: the angle goes 0, -0.133, -0.267, -0.4,
		// then -0.533, which is clamped to -0.5. If the angle is already beyond the input, the
		// step plus the clamp snap it straight to the input.
		if (outsideControls.Horizontal < 0 && bikerLeanAngle > -1f)
		{
			bikerLeanAngle = bikerLeanAngle - 8 * Time.deltaTime;
			if (!(bikerLeanAngle >= outsideControls.Horizontal))
			{
				bikerLeanAngle = outsideControls.Horizontal;
			}
			myAnimator.SetFloat("lean", bikerLeanAngle);
		}
		if (outsideControls.Horizontal > 0 && bikerLeanAngle < 1f)
		{
			bikerLeanAngle = bikerLeanAngle + 8 * Time.deltaTime;
			if (!(bikerLeanAngle <= outsideControls.Horizontal))
			{
				bikerLeanAngle = outsideControls.Horizontal;
			}
			myAnimator.SetFloat("lean", bikerLeanAngle);
		}
		// Forward/back posture uses the same scheme at 3 units per second, bounded by ±1.
		if (outsideControls.Vertical > 0 && bikerMoveAlong < 1f)
		{
			bikerMoveAlong = bikerMoveAlong + 3 * Time.deltaTime;
			if (!(bikerMoveAlong <= outsideControls.Vertical))
			{
				bikerMoveAlong = outsideControls.Vertical;
			}
			myAnimator.SetFloat("moveAlong", bikerMoveAlong);
		}
		if (outsideControls.Vertical < 0 && bikerMoveAlong > -1f)
		{
			bikerMoveAlong = bikerMoveAlong - 3 * Time.deltaTime;
			if (!(bikerMoveAlong >= outsideControls.Vertical))
			{
				bikerMoveAlong = outsideControls.Vertical;
			}
			myAnimator.SetFloat("moveAlong", bikerMoveAlong);
		}
		// Mass-shift inputs move the same lean value at 6 units per second. Both this block and
		// the steering block can run in one frame, so their steps stack.
		if (outsideControls.HorizontalMassShift < 0 && bikerLeanAngle > -1f)
		{
			bikerLeanAngle = bikerLeanAngle - 6 * Time.deltaTime;
			if (!(bikerLeanAngle >= outsideControls.HorizontalMassShift))
			{
				bikerLeanAngle = outsideControls.HorizontalMassShift;
			}
			myAnimator.SetFloat("lean", bikerLeanAngle);
		}
		if (outsideControls.HorizontalMassShift > 0 && bikerLeanAngle < 1f)
		{
			bikerLeanAngle = bikerLeanAngle + 6 * Time.deltaTime;
			if (!(bikerLeanAngle <= outsideControls.HorizontalMassShift))
			{
				bikerLeanAngle = outsideControls.HorizontalMassShift;
			}
			myAnimator.SetFloat("lean", bikerLeanAngle);
		}
		if (outsideControls.VerticalMassShift > 0 && bikerMoveAlong < 1f)
		{
			bikerMoveAlong = bikerMoveAlong + 3 * Time.deltaTime;
			if (!(bikerMoveAlong <= outsideControls.VerticalMassShift))
			{
				bikerMoveAlong = outsideControls.VerticalMassShift;
			}
			myAnimator.SetFloat("moveAlong", bikerMoveAlong);
		}
		if (outsideControls.VerticalMassShift < 0 && bikerMoveAlong > -1f)
		{
			bikerMoveAlong = bikerMoveAlong - 3 * Time.deltaTime;
			if (!(bikerMoveAlong >= outsideControls.VerticalMassShift))
			{
				bikerMoveAlong = outsideControls.VerticalMassShift;
			}
			myAnimator.SetFloat("moveAlong", bikerMoveAlong);
		}
		// Unity names Instantiate copies with a "(Clone)" suffix, and the clone is found by that
		// name. Clearing ragdollLaunched lets the next crash spawn a new ragdoll.
		if (outsideControls.restartBike)
		{
			GameObject ragDollClone = GameObject.Find("ManRiderRagDoll(Clone)");
			UnityEngine.Object.Destroy(ragDollClone);
			Transform riderMesh = transform.Find("Man_111");
			riderMesh.gameObject.SetActive(true);
			ragdollLaunched = false;
		}
		// This runs after the input steps, so it only relaxes the axes whose inputs are both zero
		// this frame.
		bikerComeback();
		if (bikeCode.crashed && !ragdollLaunched)
		{
			createRagDoll();
		}
		// poi01 wins only when it is set and within distanceToPoi; otherwise the head looks at
		// camPoint.
		if (poi01 != null && poi01.gameObject != null && distanceToPoi > Vector3.Distance(transform.position, poi01.transform.position))
			lookPoint = poi01;
		else
			lookPoint = camPoint;
		// Speed is the rigidbody's m/s times 3.6 (km/h), rounded to one decimal. Example: 1.25 m/s
		// gives 4.5 km/h, which is under the 5 km/h threshold. isReverseOn is a static flag read
		// from bicycle_code.
		if (Mathf.Round(bikeRideOn.gameObject.GetComponent<Rigidbody>().velocity.magnitude * 3.6f * 10) * 0.1f <= 5 && !bicycle_code.isReverseOn)
		{
			reverseSpeed = 0;
			myAnimator.SetFloat("reverseSpeed", reverseSpeed);
			// Euler angles run from 0 to 360, so 345 and above means a small tilt the other way.
			// Feet go down only when roll is within 15 degrees and pitch within 10 degrees of
			// level.
			if ((bikeRideOn.transform.localEulerAngles.z <= 15 || bikeRideOn.transform.localEulerAngles.z >= 345) && (bikeRideOn.transform.localEulerAngles.x <= 10 || bikeRideOn.transform.localEulerAngles.x >= 350))
			{
				// The foot-down weight falls linearly from 1 at standstill to 0 at 5 km/h.
				// Example: 2.5 km/h gives (5-2.5)/5 = 0.5. Right-leg IK is released so the layer
				// can place that foot.
				footDownWeight = (5 - Mathf.Round(bikeRideOn.gameObject.GetComponent<Rigidbody>().velocity.magnitude * 3.6f * 10) * 0.1f) / 5;
				myAnimator.SetLayerWeight(3, footDownWeight);
				IK_rightLegWeight = 0f;
			}
		}
		else if (IK_rightLegWeight < 1)
		{
			// This restores right-leg IK over about 100 frames, so how fast it returns depends on
			// frame rate. It also runs whenever the bike is faster than 5 km/h or reversing.
			IK_rightLegWeight = IK_rightLegWeight + 0.01f;
		}
		if (Mathf.Round(bikeRideOn.gameObject.GetComponent<Rigidbody>().velocity.magnitude * 3.6f * 10) * 0.1f <= 5 && bicycle_code.isReverseOn)
		{
			// footDownWeight is still 0 here because the foot-down block above is skipped while reversing, so
			// layer 3 is switched off.
			myAnimator.SetLayerWeight(3, footDownWeight);
			// When reversing slowly, the reverse layer takes over fully and both feet leave IK.
			myAnimator.SetLayerWeight(2, 1f);
			IK_rightLegWeight = 0f;
			IK_leftLegWeight = 0;
			// The raw ratio goes to the animator parameter before the clamp; only Animator.speed
			// is capped at 1. Example: bikeSpeed 4.5 sends 1.5 to "reverseSpeed" and sets speed to
			// 1.
			reverseSpeed = bicycle_code.bikeSpeed / 3;
			myAnimator.SetFloat("reverseSpeed", reverseSpeed);
			if (!(reverseSpeed < 1f))
			{
				reverseSpeed = 1f;
			}
			myAnimator.speed = reverseSpeed;
		}
		else if (Mathf.Round(bikeRideOn.gameObject.GetComponent<Rigidbody>().velocity.magnitude * 3.6f * 10) * 0.1f > 5)
		{
			// Above 5 km/h everything resets: footDownWeight is still 0 here, so both layers turn
			// off, playback speed goes back to 1 and both leg IKs are full.
			reverseSpeed = 0;
			myAnimator.SetFloat("reverseSpeed", reverseSpeed);
			myAnimator.SetLayerWeight(3, footDownWeight);
			myAnimator.SetLayerWeight(2, 0f);
			myAnimator.speed = 1f;
			IK_rightLegWeight = 1f;
			IK_leftLegWeight = 1;
		}
	}

	/// <summary>
	/// Relaxes posture only on axes with no steering and no mass-shift input. Lean returns toward
	/// zero at 6 units per second and moveAlong at 2, with no snap to exactly zero.
	/// </summary>
	public virtual void bikerComeback ()
	{
		if (outsideControls.Horizontal == 0 && outsideControls.HorizontalMassShift == 0)
		{
			if (bikerLeanAngle > 0)
			{
				bikerLeanAngle = bikerLeanAngle - 6 * Time.deltaTime;
				myAnimator.SetFloat("lean", bikerLeanAngle);
			}
			if (bikerLeanAngle < 0)
			{
				bikerLeanAngle = bikerLeanAngle + 6 * Time.deltaTime;
				myAnimator.SetFloat("lean", bikerLeanAngle);
			}
		}
		if (outsideControls.Vertical == 0 && outsideControls.VerticalMassShift == 0)
		{
			if (bikerMoveAlong > 0)
			{
				bikerMoveAlong = bikerMoveAlong - 2 * Time.deltaTime;
				myAnimator.SetFloat("moveAlong", bikerMoveAlong);
			}
			if (bikerMoveAlong < 0)
			{
				bikerMoveAlong = bikerMoveAlong + 2 * Time.deltaTime;
				myAnimator.SetFloat("moveAlong", bikerMoveAlong);
			}
		}
	}

	/// <summary>
	/// Runs its body only once per crash, guarded by ragdollLaunched. It records the local
	/// rotations of eleven bones, hides Man_111 and spawns ragDoll at the rider's world position
	/// and rotation. It then copies each rotation onto the bone at the same path in the clone, so
	/// the ragdoll needs bones at those exact paths.
	/// </summary>
	public virtual void createRagDoll ()
	{
		if (!ragdollLaunched)
		{
			Transform mainHips = transform.Find("Bip01/Bip01 Pelvis");
			Transform mainSpine = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1");
			Transform mainHead = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 Head");
			Transform mainLeftShoulder = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm");
			Transform mainLeftArm = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm");
			Transform mainRightShoulder = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm");
			Transform mainRightArm = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm");
			Transform mainLeftLeg = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 L Thigh");
			Transform mainLeftCalf = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 L Thigh/Bip01 L Calf");
			Transform mainRightLeg = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 R Thigh");
			Transform mainRightCalf = transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 R Thigh/Bip01 R Calf");
			Quaternion mainHipsRotation = mainHips.transform.localRotation;
			Quaternion mainSpineRotation = mainSpine.transform.localRotation;
			Quaternion mainHeadRotation = mainHead.transform.localRotation;
			Quaternion mainLeftShoulderRotation = mainLeftShoulder.transform.localRotation;
			Quaternion mainLeftArmRotation = mainLeftArm.transform.localRotation;
			Quaternion mainRightShoulderRotation = mainRightShoulder.transform.localRotation;
			Quaternion mainRightArmRotation = mainRightArm.transform.localRotation;
			Quaternion mainLeftLegRotation = mainLeftLeg.transform.localRotation;
			Quaternion mainLeftCalfRotation = mainLeftCalf.transform.localRotation;
			Quaternion mainRightLegRotation = mainRightLeg.transform.localRotation;
			Quaternion mainRightCalfRotation = mainRightCalf.transform.localRotation;
			Transform mainParent = transform.Find("Man_111");
			Vector3 mainPosition = transform.position;
			Quaternion mainRotation = transform.rotation;
			// The mesh is hidden before the clone appears, so the rider and the ragdoll are never
			// visible together.
			mainParent.gameObject.SetActive(false);
			GameObject ragDollClone = Instantiate(ragDoll, mainPosition, mainRotation);
			Transform hips = ragDollClone.transform.Find("Bip01/Bip01 Pelvis");
			Transform spine = ragDollClone.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1");
			Transform head = ragDollClone.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 Head");
			Transform leftShoulder = ragDollClone.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm");
			Transform leftArm = ragDollClone.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm");
			Transform rightShoulder = ragDollClone.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm");
			Transform rightArm = ragDollClone.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm");
			Transform leftLeg = ragDollClone.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 L Thigh");
			Transform leftCalf = ragDollClone.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 L Thigh/Bip01 L Calf");
			Transform rightLeg = ragDollClone.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 R Thigh");
			Transform rightCalf = ragDollClone.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 R Thigh/Bip01 R Calf");
			hips.localRotation = mainHipsRotation;
			spine.localRotation = mainSpineRotation;
			head.localRotation = mainHeadRotation;
			leftShoulder.localRotation = mainLeftShoulderRotation;
			leftArm.localRotation = mainLeftArmRotation;
			rightShoulder.localRotation = mainRightShoulderRotation;
			rightArm.localRotation = mainRightArmRotation;
			leftLeg.localRotation = mainLeftLegRotation;
			leftCalf.localRotation = mainLeftCalfRotation;
			rightLeg.localRotation = mainRightLegRotation;
			rightCalf.localRotation = mainRightCalfRotation;
			ragdollLaunched = true;
			// Marks the bike as crashed if this was called without a crash, and lowers its centre
			// of mass to 0.2 below the rigidbody origin.
			if (!bikeCode.crashed)
			{
				bikeCode.crashed = true;
				bikeCode.GetComponent<Rigidbody>().centerOfMass = new Vector3(0f, -0.2f, 0f);
			}
		}
	}

	/// <summary>
	/// object.Equals compares a string argument with each literal by value. Note that "bannyhope"
	/// fires the "bunnyHop" trigger. Any other value fires nothing.
	/// </summary>
	public virtual void PlayA (object stunt)
	{
		if (Equals(stunt, "bannyhope"))
		{
			myAnimator.SetTrigger("bunnyHop");
		}
		if (Equals(stunt, "manual"))
		{
			myAnimator.SetTrigger("manual");
		}
		if (Equals(stunt, "backflip360"))
		{
			myAnimator.SetTrigger("backflip360");
		}
		if (Equals(stunt, "rightflip180"))
		{
			myAnimator.SetTrigger("rightflip180");
		}
	}
}

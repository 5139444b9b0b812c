// Stand-in for spine-unity's SkeletonAnimation: a component whose AnimationState runs over game time in its Update (nothing is drawn).
using UnityEngine;

public class SkeletonAnimation : MonoBehaviour
{
	public string initialSkinName;
	public bool loop;
	public float timeScale = 1f;
	[SerializeField] string _animationName;
	public Spine.Skeleton skeleton = new Spine.Skeleton();
	public Spine.AnimationState state = new Spine.AnimationState();

	public Spine.Skeleton Skeleton
	{
		get { return skeleton; }
	}

	public string AnimationName
	{
		get
		{
			Spine.TrackEntry entry = state.GetCurrent(0);
			return entry == null ? null : entry.ToString();
		}
		set
		{
			if (_animationName == value)
			{
				return;
			}
			_animationName = value;
			if (string.IsNullOrEmpty(value))
			{
				state.ClearTrack(0);
			}
			else
			{
				state.SetAnimation(0, value, loop);
			}
		}
	}

	// Starts the animation the scene (or prefab) names; the state itself is kept, so callers that reached it earlier keep their handlers.
	void Awake()
	{
		if (!string.IsNullOrEmpty(initialSkinName) && skeleton.skinName == null)
		{
			skeleton.SetSkin(initialSkinName);
		}
		if (!string.IsNullOrEmpty(_animationName) && state.GetCurrent(0) == null)
		{
			state.SetAnimation(0, _animationName, loop);
		}
	}

	// As spine-unity does: a new skeleton (with the initial skin) and a new state playing AnimationName.
	public void Reset()
	{
		skeleton = new Spine.Skeleton();
		if (!string.IsNullOrEmpty(initialSkinName))
		{
			skeleton.SetSkin(initialSkinName);
		}
		state = new Spine.AnimationState();
		if (!string.IsNullOrEmpty(_animationName))
		{
			state.SetAnimation(0, _animationName, loop);
			Update(0f);
		}
	}

	void Update()
	{
		Update(Time.deltaTime);
	}

	public void Update(float deltaTime)
	{
		state.Update(deltaTime * timeScale);
	}
}

namespace Spine.Unity
{
	// Marks the namespace spine-unity 3 moved its components to (BaseSkillScript has "using Spine.Unity;").
	internal static class NamespaceMarker
	{
	}
}

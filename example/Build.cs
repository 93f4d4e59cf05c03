// The host's part: small helpers that lay out GameObjects the way a Unity scene file would.
using System.Collections.Generic;
using UnityEngine;

public static class Build
{
	// Roots of every scene the host built (the host looks names up under them).
	public static List<GameObject> roots = new List<GameObject>();

	public static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		roots.Add(go);
		return go;
	}

	public static GameObject Child(GameObject parent, string name)
	{
		return Child(parent, name, Vector3.zero);
	}

	public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent.transform;
		go.transform.localPosition = localPosition;
		return go;
	}

	// Placeholder art: a blank mesh and its renderer.
	public static MeshRenderer Mesh(GameObject go)
	{
		MeshFilter filter = go.AddComponent<MeshFilter>();
		filter.sharedMesh = new UnityEngine.Mesh();
		filter.sharedMesh.name = go.name;
		return go.AddComponent<MeshRenderer>();
	}

	public static void Box(GameObject go, Vector3 size)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		box.center = new Vector3(0f, size.y / 2f, 0f);
	}

	// Placeholder sound: a blank clip with a name and a length, which the scripts play (none plays on awake).
	public static AudioSource Sound(GameObject go, string clip, float length)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.clip = new AudioClip(clip, length);
		source.playOnAwake = false;
		return source;
	}

	public static AudioSource SoundChild(GameObject parent, string name)
	{
		return Sound(Child(parent, name), name, 1f);
	}

	// A random clip chooser with two blank clips on its own AudioSource.
	public static AudioClipsChooser Chooser(GameObject parent, string name)
	{
		GameObject go = Child(parent, name);
		AudioClipsChooser chooser = go.AddComponent<AudioClipsChooser>();
		chooser.audioSource = Sound(go, name + " 1", 1f);
		chooser.audioClips = new AudioClip[] { chooser.audioSource.clip, new AudioClip(name + " 2", 1f) };
		return chooser;
	}

	// Placeholder animation: blank clips with names and lengths; the first is the default clip.
	public static void Anim(GameObject go, float length, params string[] clips)
	{
		Animation anim = go.AddComponent<Animation>();
		foreach (string clip in clips)
			anim.AddClip(new AnimationClip(clip, length), clip);
		anim.clip = anim.GetClip(clips[0]);
		anim.playAutomatically = false;
	}

	public static Camera Cam(GameObject go, bool orthographic)
	{
		Camera cam = go.AddComponent<Camera>();
		cam.orthographic = orthographic;
		return cam;
	}

	public static SpriteText Text(GameObject parent, string name, string text)
	{
		SpriteText label = Child(parent, name).AddComponent<SpriteText>();
		label.text = text;
		return label;
	}

	public static PackedSprite Sprite(GameObject parent, string name)
	{
		PackedSprite sprite = Child(parent, name).AddComponent<PackedSprite>();
		sprite.width = 1f;
		sprite.height = 1f;
		return sprite;
	}

	// A button wired the way the Unity inspector would: the script and its method by name.
	public static UIButton Button(GameObject parent, string name, MonoBehaviour script, string method)
	{
		UIButton button = Child(parent, name).AddComponent<UIButton>();
		button.scriptWithMethodToInvoke = script;
		button.methodToInvoke = method;
		button.width = 1f;
		button.height = 0.5f;
		return button;
	}

	// A sound toggle: state 0 "Sound", state 1 "NoSound".
	public static UIStateToggleBtn Toggle(GameObject parent, string name, MonoBehaviour script, string method, params string[] states)
	{
		UIStateToggleBtn toggle = Child(parent, name).AddComponent<UIStateToggleBtn>();
		toggle.scriptWithMethodToInvoke = script;
		toggle.methodToInvoke = method;
		toggle.states = states.Length > 0 ? states : new string[] { "Sound", "NoSound" };
		return toggle;
	}
}

// The scenes of the game, built in code as the Unity scene files would hold them (objects,
// components, hierarchy, inspector wiring), with blank placeholder art. This file registers them
// and holds the small builders they share; each scene has its own file.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	public static void Register()
	{
		ConsolePlayer.AddScene("Splash", BuildSplash);
		ConsolePlayer.AddScene("Menu", BuildMenu);
		ConsolePlayer.AddScene("Room", BuildRoom);
		ConsolePlayer.AddScene("RoomExit", BuildRoomExit);
		ConsolePlayer.AddScene("InGameOffline", BuildInGameOffline);
		ConsolePlayer.AddScene("InGameOnline", BuildInGameOnline);

		// Sound prefabs loaded with Resources.Load by the managers and the tokens.
		RegisterSound("Click");
		RegisterSound("Walk");
		RegisterSound("tada");
	}

	static void RegisterSound(string name)
	{
		GameObject prefab = new GameObject(name);
		prefab.AddComponent<AudioSource>();
		Resources.Register(name, prefab);
	}

	// A plain object, under parent when one is given; inactive objects awake when first shown.
	static GameObject Obj(string name, GameObject parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent.transform, false);
		if (!active)
			go.SetActive(false);
		return go;
	}

	// A UI object (RectTransform) under parent.
	static GameObject UiObj(string name, GameObject parent, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		if (go.GetComponent<RectTransform>() == null)
			go.AddComponent<RectTransform>();
		return go;
	}

	static Text Label(string name, GameObject parent, string text = "", bool active = true)
	{
		Text t = UiObj(name, parent, active).AddComponent<Text>();
		t.text = text;
		return t;
	}

	static Image Picture(string name, GameObject parent, bool active = true)
	{
		Image image = UiObj(name, parent, active).AddComponent<Image>();
		image.sprite = Blank(name);
		return image;
	}

	// An Image with a Button whose onClick runs handler.
	static Button Btn(string name, GameObject parent, Action handler, bool active = true)
	{
		Image image = Picture(name, parent, active);
		Button button = image.gameObject.AddComponent<Button>();
		if (handler != null)
			button.onClick.AddListener(() => handler());
		return button;
	}

	static Texture2D Tex(string name, int w = 64, int h = 64)
	{
		Texture2D texture = new Texture2D(w, h);
		texture.name = name;
		return texture;
	}

	static Sprite Blank(string name)
	{
		Texture2D texture = Tex(name);
		Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	static Material Mat(string name)
	{
		return new Material(name);
	}

	// A GUITexture at viewport position (x, y) with its pixel inset: screen rect =
	// position * screen + inset.
	static GUITexture GuiTex(string name, GameObject parent, float x, float y, Rect inset, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		go.transform.localPosition = new Vector3(x, y, 0);
		GUITexture g = go.AddComponent<GUITexture>();
		g.texture = Tex(name, 64, 64);
		g.pixelInset = inset;
		return g;
	}

	static GameObject Canvas(string name, GameObject parent = null)
	{
		GameObject go = UiObj(name, parent);
		go.AddComponent<Canvas>();
		return go;
	}

	static Camera MainCamera()
	{
		GameObject go = Obj("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 10, -10);
		Camera cam = go.AddComponent<Camera>();
		cam.depth = 0;
		return cam;
	}
}

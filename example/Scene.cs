/*
 * Builds the scene a Unity scene would hold for the game: gameLogic with its scripts, the groups,
 * the prefabs, the camera and the map plane. Missing art is blank placeholder textures.
 */
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// These file names are handed to gameControl in Build; which level and difficulty each name
	/// stands for is decided by the game scripts that read them.
	/// </summary>
	public const string level1Difficulty1 = "level1Difficulty1.xml";
	public const string level2Difficulty1 = "level2Difficulty1.xml";
	public const string level1Difficulty2 = "level1Difficulty2.xml";
	public const string level2Difficulty2 = "level2Difficulty2.xml";

	/// <summary>
	/// Textures default to 16 by 16. The name matters: GUI.DrawTexture records a texture's name as
	/// the drawn text, so a screen dump shows which blank was drawn.
	/// </summary>
	static Texture2D blank(string name, int width = 16, int height = 16)
	{
		return new Texture2D(width, height) { name = name };
	}

	/// <summary>A fresh scene on the data folder; returns gameLogic.</summary>
	public static GameObject Build(string dataPath, bool useServer)
	{
		// This must come first. Reset replaces Host.objects, so objects made earlier would drop
		// out of the scene. It also resets LayerMask.layerNames to six entries, which would undo
		// the AddRange below if run later.
		Host.Reset();
		Application.dataPath = dataPath;
		// Reset leaves six layer names, at indices 0 to 5. These three land at indices 6, 7 and 8,
		// so "SelectedVehicle" is layer 8.
		LayerMask.layerNames.AddRange(new[] { "", "", "SelectedVehicle" });

		// Nothing built here runs yet. Start, Update and OnGUI first reach these components at the
		// next Host.Frame, so every field set below is in place before any script reads it.
		GameObject gameLogic = new GameObject("gameLogic");
		GUIParser parser = gameLogic.AddComponent<GUIParser>();
		parser.GUIFileName = "root menu";
		parser.LocalizedFileName = "English";
		parser.developmentMode = false;
		parser.editMode = false;
		parser.genericSkin = new GUISkin();
		parser.toolTipStyle = new GUIStyle();
		parser.tableBorderStyle = new GUIStyle();
		parser.popupStyle = new GUIStyle();
		parser.sliderStyle = new GUIStyle();
		parser.thumbStyle = new GUIStyle();
		parser.blackTexture = blank("black");

		gameControl control = gameLogic.AddComponent<gameControl>();
		control.useServer = useServer;
		control.level1Difficulty1 = level1Difficulty1;
		control.level2Difficulty1 = level2Difficulty1;
		control.level1Difficulty2 = level1Difficulty2;
		control.level2Difficulty2 = level2Difficulty2;
		// The groups are parented to gameLogic, so a BroadcastMessage sent to gameLogic, or a
		// Destroy of it, also reaches them and anything later placed under them.
		control.customerGroup = group("customerGroup", gameLogic);
		control.vehicleGroup = group("vehicleGroup", gameLogic);
		control.sourceGroup = group("sourceGroup", gameLogic);
		// Each prefab comes back marked as a template, so it is never started, updated or drawn,
		// and GameObject.Find skips it. Clones made by Instantiate are new GameObjects, whose
		// template flag is false, so the clones do run.
		control.customerPrefab = customerPrefab();
		control.vehiclePrefab = vehiclePrefab();
		control.sourcePrefab = sourcePrefab();
		control.truckHUDIMages = new[] { blank("truckHUD0"), blank("truckHUD1"), blank("truckHUD2"), blank("truckHUD3") };
		control.phoneStyle = new GUIStyle();
		control.longMenuMusic = new AudioClip { name = "longMenuMusic" };
		control.shortMenuMusic = new AudioClip { name = "shortMenuMusic" };
		control.arrowMaterial = new Material { name = "arrow" };

		endGame results = gameLogic.AddComponent<endGame>();
		results.feedbackTitles = Resources.Load("feedbackTitles") as TextAsset;
		gameLogic.AddComponent<AudioSource>();

		GameObject cameraObject = new GameObject("Main Camera");
		cameraObject.transform.position = new Vector3(0, 385000, 0);
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.fieldOfView = 25f;
		// Host.Frame sends OnPostRender only to started behaviours on Camera.main's object, so the
		// line renderer has to sit on the camera's object rather than on gameLogic.
		GLLineRenderer lines = cameraObject.AddComponent<GLLineRenderer>();
		lines.mat1 = new Material { name = "route1" };
		lines.mat2 = new Material { name = "route2" };
		lines.thisCamera = camera;
		control.gameCamera = camera;

		GameObject mapPlane = new GameObject("mapPlane");
		mapPlane.AddComponent<Renderer>();
		control.mapPlane = mapPlane;
		return gameLogic;
	}

	static GameObject group(string name, GameObject parent)
	{
		GameObject groupObject = new GameObject(name);
		groupObject.transform.parent = parent.transform;
		return groupObject;
	}

	static GameObject customerPrefab()
	{
		GameObject prefab = new GameObject("customer");
		CustomerScript script = prefab.AddComponent<CustomerScript>();
		script.tankButtonStyle = new GUIStyle();
		script.bigTankButtonStyle = new GUIStyle();
		script.smallTankButtonStyle = new GUIStyle();
		script.callinStyle = new GUIStyle();
		script.labelStyle = new GUIStyle();
		script.smallbarBounds = new Vector2(10, 60);
		script.bigbarBounds = new Vector2(14, 90);
		script.smallTankOffset = new Vector3(36, 40, 0);
		script.bigTankankOffset = new Vector3(45, 55, 0);
		script.phoneBounds = new Rect(36, -45, 30, 30);
		script.barEmptyTexture = blank("barEmpty");
		script.barEmptyWarningTexture = blank("barEmptyWarning");
		script.barEmptyCriticalTexture = blank("barEmptyCritical");
		script.barSafeTexture = blank("barSafe");
		script.barSafeTexture_top = blank("barSafe_top");
		script.barSafeTexture_bottom = blank("barSafe_bottom");
		script.barWarningTexture = blank("barWarning");
		script.barWarningTexture_top = blank("barWarning_top");
		script.barWarningTexture_bottom = blank("barWarning_bottom");
		script.barCriticalTexture = blank("barCritical");
		script.barCriticalTexture_top = blank("barCritical_top");
		script.barCriticalTexture_bottom = blank("barCritical_bottom");
		script.phoneTexture = blank("phone");
		script.phoneFlashTexture = blank("phoneFlash");
		script.safetyBarTexture = blank("safetyBar");
		return Host.MakeTemplate(prefab);
	}

	static GameObject vehiclePrefab()
	{
		GameObject prefab = new GameObject("vehicle");
		VehicleScript script = prefab.AddComponent<VehicleScript>();
		script.vehicleSprites = new Texture2D[8];
		// The eight sprites are named truck0 to truck7 and are 300 by 300, unlike the 16 by 16
		// default.
		for (int i = 0; i < 8; i++) script.vehicleSprites[i] = blank("truck" + i, 300, 300);
		script.vehicleStyle = new GUIStyle();
		// The child is attached before MakeTemplate runs, so it is marked as a template too, and
		// cloneTree copies it into every vehicle clone.
		new GameObject("truckBody").transform.parent = prefab.transform;
		return Host.MakeTemplate(prefab);
	}

	static GameObject sourcePrefab()
	{
		GameObject prefab = new GameObject("source");
		prefab.AddComponent<SourceScript>().sourceStyle = new GUIStyle();
		return Host.MakeTemplate(prefab);
	}
}

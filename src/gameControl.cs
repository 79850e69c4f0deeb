using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

public enum GameStates {
	metaGame,
	turnBased,
	realTime,
	endGame
};



public class gameControl : MonoBehaviour {
	public bool useServer = true;
	public string userID;
	private bool FileLoadingComplete = false;
	private bool textureFileLoadingComplete = false;

	private string WebServerError = string.Empty;
	private string fileNameLoaded = string.Empty;
	private string webFileLoadContent = string.Empty;
	//***************game state
	private bool levelStartBegun = false;
	private bool graphicLoadBegun = false;
	public Texture2D webFileLoadedTexture;
	
	//**************game prefabs
	public GameObject customerPrefab;
	public GameObject vehiclePrefab;
	public GameObject sourcePrefab;
	
	public GameObject customerGroup;
	public GameObject vehicleGroup;
	public GameObject sourceGroup;
	
	public Camera gameCamera;
	public GameObject backDrop;
	public GameObject mapPlane;
	
	//************Game State
	private GameStates gameState;	
	private float _currentTimeScale = 1f;
	
	public GameControlVariables gameControlVariables;
	
	//**************menu State
	private string _menuOpen = string.Empty;
	
	//************ gui parser script
	public bool paused;
	private GUIParser GUIParserScript;
	
	public bool goStraightToFirstDay = false;

	private GameObject [] customerObjects;
	
	//save games - these can only be saved when a day starts so we dont need to save the state but just the data for forecasts and stocks etc
	public string defaultSaveName = "TenorSaveGame.xml";

	public int currentSampleDay;
	
	//***********sound and music samples
	public AudioClip longMenuMusic;
	public AudioClip shortMenuMusic;
	
	public Texture2D [] truckHUDIMages;
	
	public Material arrowMaterial;
	
	public int objectIDXClicked;
	
	public GameObject vehicleDepot;
	
	//*******GUIStyle Options
	public GUIStyle phoneStyle;
	public bool percentageToggle;
	
	//Options Menu Data
	//file paths for beging level which vary depending on map and difficulty level chosen by the player.
	public string level1Difficulty1 = string.Empty;
	public string level2Difficulty1 = string.Empty;	
	public string level1Difficulty2 = string.Empty;
	public string level2Difficulty2 = string.Empty;
	
	//chosen by player - to select correct level
	public int selectedMap;
	public int selectedDifficulty;
	
	//sound control
	public float soundVolume = 100f;
	public float musicVolume = 100f;
	
	//used in debug to load filesd from local disk n debug which is faster than loading from web
	private bool filesLoadedForDebug = false;
	public bool testWebServerEnabled = true;
	
	//web server 
	private WebServerClass webServerClass;	
	
	public void setUpMapPlane() {
		graphicLoadBegun = true;
		string mapName = gameControlVariables.parameters.mapFileName;
		if(useServer){
			loadTextureFromWeb(mapName);
		}		
	}
	
	
	public void clearOldGameObjects () {
		foreach(Transform child in customerGroup.transform) {
			Destroy(child.gameObject);
		}
		
		foreach(Transform child in vehicleGroup.transform) {
			Destroy(child.gameObject);
		}
		
		foreach(Transform child in sourceGroup.transform) {
			Destroy(child.gameObject);
		}		
	}
	
	public GameObject getVehicleDepot( ){
		return gameControlVariables.Sources[0].getSourceObject();
	}
	
	public GameStates GameState {
		get { return gameState;}
		set { gameState = value;}
	}
	
	public string menuOpen { get { return _menuOpen;}}
	
	private void setUpWebServer() {
		webServerClass = new WebServerClass();
		
		string metaDataFilePath = Application.dataPath + "/WebServerSetUp.xml";
		FileStream fs = new FileStream(metaDataFilePath,FileMode.Open,FileAccess.Read);
		XmlReaderSettings readerSettings = new XmlReaderSettings();
		readerSettings.ProhibitDtd = true;
		readerSettings.XmlResolver = null;
		XmlReader reader = XmlReader.Create(fs, readerSettings);
		XmlSerializer serial = new XmlSerializer(webServerClass.GetType());	
		webServerClass = serial.Deserialize(reader) as WebServerClass;
		fs.Close();
	}
	
	// Use this for initialization
	void Start () {
		setUpWebServer();
		GUIParserScript = (GUIParser)GameObject.Find("gameLogic").GetComponent("GUIParser");
		gameState =GameStates.metaGame;
		if (useServer) {
			GUIParserScript.createPopup("PopupGetUserID");
		}
		
	}
	
	#region Data Loading Methods
	//load a file from the web
	public void loadFromWeb(string fileName){
		gameControlVariables.levelName = fileName;
		fileNameLoaded = fileName;
		FileLoadingComplete = false;
		StartCoroutine(WebGetFile(fileName));
		
	}
	
	private IEnumerator WebGetFile(string levelName) {
		string wwwURL = webServerClass.address+"/"+levelName;
		WebServerError = string.Empty;
		WWW www = new WWW(wwwURL);
		yield return www;
		if(www.error != null) {
			WebServerError = www.error;
		} else {
			webFileLoadContent = www.text;
		}		
		FileLoadingComplete = true;
	}
	
	public void loadTextureFromWeb(string fileName){
		textureFileLoadingComplete = false;
		StartCoroutine(webFileLoadTexture(fileName));
	}
	
	private IEnumerator webFileLoadTexture(string levelName) {
		string wwwURL = webServerClass.address+"/"+levelName;
		WWW www = new WWW(wwwURL);
		yield return www;
		webFileLoadedTexture = www.texture;
		if(www.error != null) {
			Debug.Log("Map texture load error: " + www.error);
		} else if(www.texture == null) {
			Debug.Log("null texture");
		} else {
			Debug.Log("load completeted: " + webFileLoadedTexture.name);
		}	
		
		textureFileLoadingComplete = true;
		yield return 0;
	}

	#endregion
	
	
	
	// Update is called once per frame
	void Update () {
		controlGameSpeed();	//pause if the player has hit one of the options
		controlOptions();
		if (useServer) {
			controlGameLoad(); //check if the required data has been loaded yet
		}
		else {
			if(!filesLoadedForDebug){
				
				
				loadFromFiles();
				filesLoadedForDebug = true;
			}
		}
		
	}
	
	void loadFromFiles(){
		Debug.Log("loadFromFiles");
		loadSavedGame(defaultSaveName);
		completeLevelStart2();
		
	}
	
	
	void controlGameLoad() {
		if(FileLoadingComplete && WebServerError != string.Empty) {
			GUIParserScript.closePopup();
			GUIParserScript.changeMenu("serverError");			
			FileLoadingComplete = false;
		}
		if(levelStartBegun && FileLoadingComplete && WebServerError == string.Empty) {
			string levelName = gameControlVariables.levelName;
			levelStartBegun = false;
			gameControlVariables = gameControlVariables.completeWebLoad(webFileLoadContent, this);
			completeLevelStart();
			gameControlVariables.levelName = levelName;
		}	
		
		if(graphicLoadBegun && textureFileLoadingComplete) {
			graphicLoadBegun = false;
			if(webFileLoadedTexture != null) {
				Material m = mapPlane.renderer.material;
				m.mainTexture = webFileLoadedTexture;
			}
			completeLevelStart2();
			sendDataToWeb();
		}
	}
	
	void controlOptions() {
		GetComponent<AudioSource>().volume = musicVolume / 100f;
	}

	//destroy current instances of customers vehicles and sources
	public void clearOldInstantiations( ) {
		foreach (Customer customer in gameControlVariables.customers) {
			Destroy(customer.getCustomerObject());
		}
		foreach (Source source in gameControlVariables.Sources) {
			Destroy(source.getSourceObject());
		}		
		foreach (Vehicle vehicle in gameControlVariables.vehicles) {
			Destroy (vehicle.getVehicleObject());
		}
	}

	//*********************************Object Instatiations ******************/
	//a function which instantiates customers and appropiately populates the data
	public void instantiateCustomers(){
		int i = 0;
		foreach (Customer customer in gameControlVariables.customers) {
			GameObject customerGO = (GameObject)Instantiate(customerPrefab, new Vector3(), Quaternion.identity);
			CustomerScript customerScript = customerGO.GetComponent<CustomerScript>();
			customerScript.gameControlScript = this;	//pass reference to this script
			customerScript.controlData = customer; //pass reference to customer data
			customerScript.customerIDX = i;	//set the idx from the list in controlData
			customer.setCustomerObject(customerGO); //set the game object which owns this customer data
			customerGO.transform.parent = customerGroup.transform;
			customerGO.name = customer.name;
			customer.setGameControlPointer(this);
			if (customer.getUsableCapacity() > gameControlVariables.getLargestVehicleCapacity() ) {
				customerScript.bigTank = true;
				
			} else {
				customerScript.bigTank = false;	
			}
			if(customer.callIn == 1f){
				customerScript.callin = true;
			}
			i +=1;
		}
		gameControlVariables.calculateCustomerWorldPos();
	}
	
	// ****************************** Set up customer forecasts
	public void setUpCustomerForecast() {
		//by index for a start but watch for changes from customerDemands or locationService
		foreach(Customer customer in gameControlVariables.customers) {
			foreach(ForecastTank ftank in gameControlVariables.Forecast) {
				if(ftank.geoIndex == customer.geoIndex) {
					customer.forcastUsage = ftank.forcastUsage.ToArray();
				}
			}
			customer.setUpTankLevelPredictionTable();
		}
	}
	
	//***********************************************
	public void instantiateSources() {
		foreach (Source source in gameControlVariables.Sources) {
			GameObject sourceGO = (GameObject)Instantiate(sourcePrefab, new Vector3(), Quaternion.identity);
			SourceScript sourceScript = sourceGO.GetComponent<SourceScript>();
			sourceScript.gameControlScript = this;	//pass reference to this script
			sourceScript.controlData = source; //pass reference to source data
			source.setSourceObject(sourceGO); //set the game object which owns this customer data
			sourceGO.transform.parent = sourceGroup.transform;
		}
		gameControlVariables.calculateSourceWorldPos();
	}
	
	//*************************************************
	public void instantiateVehicles() {
		int i = 0;
		
		foreach(Vehicle vehicle in gameControlVariables.vehicles ) {
			GameObject vehicleGO = (GameObject)Instantiate(vehiclePrefab, new Vector3(), Quaternion.identity);
			VehicleScript.doDraw = false;							
			VehicleScript vehicleScript = vehicleGO.GetComponent<VehicleScript>();							
			vehicleScript.gameControlScript = this;	//pass reference to this script
			vehicleScript.controlData = vehicle; //pass reference to vehicle data
			vehicle.setVehicleObject(vehicleGO); //set the game object which owns this vehicle data
			vehicleGO.transform.parent = vehicleGroup.transform;
			vehicleScript.IDX = i;
			i += 1;
		}	
	}

	//populates the destinations list of a vehicle with nodees which are no longer monobehaviours
	public void deserializeVehicleSerializableNodeList( ) {
		foreach (Vehicle vehicle in gameControlVariables.vehicles) {
			vehicle.getVehicleObject().GetComponent<VehicleScript>().deserializeSerializableNodeList();
		}
	}
	
	//*********************Options

    //Pause the game
	void controlGameSpeed() {
		if(paused) {
			Time.timeScale = 0f;
		} else {
			Time.timeScale = 1f;
		}
	}
	
	public void pauseGame() {
		paused = true;
	}
	
	
	public void unPauseGame(){
		paused = false;
	}
	
	
	public float gameTimeScale {
		get{
			return _currentTimeScale;
		}
		set {
			_currentTimeScale = value;
		}
	}
	
	//*********************META GAME Menu

	private void StartNewGame() {		
		GUIParserScript.createPopup("PopupLoadingLevel");
		levelStartBegun = true;
		if(gameControlVariables != null) {
			clearOldInstantiations();
		}
		gameControlVariables = new GameControlVariables();
		if (selectedMap ==0) {
			if (selectedDifficulty == 0){
				loadFromWeb(level1Difficulty1);
			} else {
				loadFromWeb(level1Difficulty2);
			}
		} else {
			if (selectedDifficulty == 0){
				loadFromWeb(level2Difficulty1);
			} else {				
				loadFromWeb(level2Difficulty2);
			}
		}
	}
	
	/// <summary>
	/// Completes the loading and assiging of the data to the instances for the new scenario
	/// Ensures all instances of the gameobjects are assigned correctly and have their intial data
	/// - Forecasting values - all need to be set for when the world space is set.
	/// </summary>
	private void completeLevelStart(){
		foreach( ForecastTank thisForecast in gameControlVariables.Forecast) {
			thisForecast.splitTheValues(); //only executed when a new game is created.
		}

		gameControlVariables.playableDays = (int)(gameControlVariables.parameters.horizonPlanning/24);
		Debug.Log ("playableDAys >>" + gameControlVariables.playableDays);
		Debug.Log ("horizonPlanning >>" + gameControlVariables.parameters.horizonPlanning);
		gameControlVariables.getMapBounds();
		instantiateCustomers();
				
		setUpCustomerForecast();
		
		instantiateSources();
		setUpMapPlane();	
		instantiateVehicles();
		//set up the vehicleDepot variable for easy access
		vehicleDepot = gameControlVariables.Sources[0].getSourceObject();	
		gameControlVariables.userID = userID;
		gameControlVariables.newGame();		
		Debug.Log("Region :" + gameControlVariables.region);
	}
	
	//***************** End META Game Menu
	
 	private void completeLevelStart2() {		
		Debug.Log("CompleteLevel Start 2");
		GUIParserScript.closePopup();
		GameState = GameStates.turnBased;
		BroadcastMessage("startTurnBasedSession");
		BroadcastMessage("changeMenu","TurnBasedRoot");
	}
	
	
	private void ContinueGame(){		
		Debug.Log("Continue Game");
		GameState = GameStates.turnBased;
		BroadcastMessage("startTurnBasedSession");
		BroadcastMessage("changeMenu","TurnBasedRoot");
		
	}
	
	public void EndGame(){
		Debug.Log("EndGame");
		sendDataToWeb();
		GameState = GameStates.endGame;
		BroadcastMessage("changeMenu","EndGame");
	}
	
	//if the menu is deliberately switched this function will be called. There could be postprocessing before the messaage is sent through to the menu
	private void MenuLoaded(string newMenu) {
		_menuOpen = newMenu;
		switch (newMenu) {
			case "LoadGameMenu":
				setUpLoadGameMenu();
				break;
		}
	}
	
	private void setUpLoadGameMenu() {
		UITable uiTable = GUIParserScript.getUIObjectPointer("loadGameTable") as UITable;
		DirectoryInfo dir = new System.IO.DirectoryInfo(gameControlVariables.saveGamePath);
        FileInfo[] fileInfoArray = dir.GetFiles();
		
		foreach(FileInfo FI in fileInfoArray) {
			string fileName = FI.Name.ToString();
			string[] splitName = fileName.Split('.');
			fileName = splitName[0];
			uiTable.addRow(new List<string>(new string[]{fileName,FI.LastWriteTime.ToString()}),null);
		}
	}
	
	//called when one menu hands over to another - do stuff here to save state etc.
	private void MenuClosing(string newMenu) {
		_menuOpen = string.Empty;
	}
	
	/// <summary>
	/// changes the state to realtime and makes a signal system wide
	///  day starts
	///  set up button on map for the contol camera and swap UI to the phone
	/// </summary>
	public void startNewDay() {
		Debug.Log("start new day function");
		GameState = GameStates.realTime;		
		gameControlVariables.setUpForNextDay(1);	
		if (GameState == GameStates.endGame) {
			return;
		}
		currentSampleDay = gameControlVariables.dayCount;
		BroadcastMessage("startRealTimeSession");		
		BroadcastMessage("changeMenu","RealTimeRoot");
		setUpCamera();
		gameControlVariables.setUpCustomersForNewDay();
		audio.Stop();
		audio.PlayOneShot(shortMenuMusic);
	}
	
	
	public void PlayOneShot(AudioClip thisSound) {
		
		audio.Stop();
		audio.PlayOneShot(thisSound);
		
	}
	
	public void PlayLongMusic(){
		audio.Stop();
		audio.PlayOneShot(longMenuMusic);
	}
	
	public void PlayShortMusic(){
		audio.Stop();
		audio.PlayOneShot(shortMenuMusic);
	}
	
	
	
	private void setUpCamera() {
		float yOffset = -30000f;
		float CameraHeight = 385000;
		float xPos =gameControlVariables.worldSpaceMapCentre.x;
		float zPos = gameControlVariables.worldSpaceMapCentre.z + yOffset;
		Vector3 pos = new Vector3(xPos,CameraHeight,zPos);
		gameCamera.transform.position = pos;
	}
	
	private void setUpBackDrop() {
	}
	
	public void endDay() {
		gameTimeScale = 1f;
		unPauseGame();
		GameState = GameStates.turnBased;
		BroadcastMessage("startTurnBasedSession");
		BroadcastMessage("changeMenu","TurnBasedRoot");
	}
	
	public void stepDay() {
		gameControlVariables.setUpForNextDay(1);
	}
	
	
	
	//save game confirmed.. since dialog components ar current static a function is required to check the status of the game controller
	//this function could always be used as it fails gracefully if no saveName is required.
	private void UI_SaveGameConfirmed(List<object> arguments) {
		string thisname = (GUIParserScript.getPopUpObjectPointer("SaveGameName") as TextField).stringToEdit;
		Debug.Log (thisname);
		gameControlVariables.saveGame(thisname);
		GUIParserScript.closePopup();
	}
	
	private void UI_loadGameTable(List<object> arguments) {
		string thisname = arguments[1] as string;
		thisname += ".xml";
		loadSavedGame(thisname);
	}
	
	
	private void loadSavedGame(string fileName) {
		if(gameControlVariables != null) {
			clearOldInstantiations();
		}
		loadGame(fileName);
		foreach( ForecastTank thisForecast in gameControlVariables.Forecast) {
			thisForecast.splitTheValues(); //only executed when a new game is created.
		}
		gameControlVariables.playableDays = (int)(gameControlVariables.parameters.horizonPlanning/24);
		gameControlVariables.getMapBounds();
		instantiateCustomers();
		instantiateSources();
		instantiateVehicles();
		deserializeVehicleSerializableNodeList();
		gameControlVariables.setOrderPointerUp();
		vehicleDepot = gameControlVariables.Sources[0].getSourceObject();
		setUpMapPlane();
		gameControlVariables.addSession();
	}
	
	private void loadGame(string saveGameName) {
		gameControlVariables =  new GameControlVariables();
		Debug.Log ("saveGameName " + saveGameName);
		gameControlVariables = gameControlVariables.loadGame(saveGameName, this);
	}
	
	
	//if the player wants to reset
	public void resetToDayStart() {
		//when the day is reset the end of day bonus , overtime and penalties disappear.
		gameControlVariables.resetToDayStart();
	}
	
	#region vehicle Behaviour
	// ****************************vehicle Control
	public void changeSelectedVehicle( int selectedVehicleIDX) {
		gameControlVariables.changeSelectedVehicle(selectedVehicleIDX);
	}
	
	public void changeSelectedVehicle(GameObject selectedVehicle) {
		gameControlVariables.changeSelectedVehicle(selectedVehicle);
	}
	#endregion
	
	//*******function group returning values to change view accepts no parameters as 
	//the controldata (gameControlVariables is under the control of this object
	public Texture2D getCorrectTruckHUDImages() {
		return truckHUDIMages[gameControlVariables.getSelectedVehicleIndex()];
	}
	
	public string getCorrectTruckDriver() {
		return gameControlVariables.vehicles[gameControlVariables.getSelectedVehicleIndex()].driverName;
	}
	
	public float getCorrectTankCapacity() {
		return gameControlVariables.vehicles[gameControlVariables.getSelectedVehicleIndex()].capacity;
	}
	
	public float getCorrectTankCapacity (Vehicle thisVehicle) {
		return thisVehicle.capacity;
	}
	
	/// <summary>
	/// Gets the gas level which is the current quantity of gas in the tank at the start of the day
	/// plus the gas which has been moved since 6 am. Movement can be a negative number.
	/// </summary>
	/// <returns>The correct tank level.</returns>
	public float getCorrectTankLevel() {
		Vehicle thisVehicle = gameControlVariables.vehicles[gameControlVariables.getSelectedVehicleIndex()];
		
		float currentGasMovedToday = thisVehicle.getVehicleObject().GetComponent<VehicleScript>().GasMovedToday();
		return thisVehicle.currentQuantity + currentGasMovedToday;
	}
	
	
	public float getCorrectShiftDuration() {
		return gameControlVariables.vehicles[gameControlVariables.getSelectedVehicleIndex()].shiftDuration;
	}
	
	public float getCorrectDepartureTime(GameObject GO) {
		return gameControlVariables.getSelectedVehicle().GetComponent<VehicleScript>().getDepartureTime(GO);
	}
	
	public float getCorrectMaxAmplitude() {
		return gameControlVariables.vehicles[gameControlVariables.getSelectedVehicleIndex()].maxAmplitude;
	}
	
	public VehicleScript getSelectedVehicleScript() {
		return gameControlVariables.getSelectedVehicle().GetComponent<VehicleScript>();
	}
	
	public float getCorrectRouteElements() {
		VehicleScript VS = gameControlVariables.getSelectedVehicle().GetComponent<VehicleScript>();
		return VS.countRouteElements();
	}
	
	//remove the last customer
	public void removeLastCustomer() {
		VehicleScript VS = gameControlVariables.getSelectedVehicle().GetComponent<VehicleScript>();
		VS.removeLastDestination();
	}
	
	public void destinationClicked( GameObject clickedObject,float quantity) {
		VehicleScript VS = gameControlVariables.getSelectedVehicle().GetComponent<VehicleScript>();
		VS.addDestination(clickedObject, quantity);
	}
	
	public List<Vehicle> vehiclesAtDepot () {
		List<Vehicle> vehiclesAtDepot = new List<Vehicle>();
		
		foreach(Vehicle thisVehcile in gameControlVariables.vehicles) {
			VehicleScript vs = thisVehcile.getVehicleObject().GetComponent<VehicleScript>();
			if(vs.atDepot(vehicleDepot)) {
				vehiclesAtDepot.Add(thisVehcile);
			}
		}
		
		return vehiclesAtDepot;
	}
	
	// ************ group of functions to return information about training options
	public float getCorrectOvertime(GameObject GO) {
		return getCorrectDepartureTime(GO) * 60f - getCorrectMaxAmplitude();
	}
	
	//******************** Call in penalty
	public int getEmergencyTripPenaltyCost() {
		return (int)gameControlVariables.getEmergencyTripPenaltyCost();
	}
	
	public int getOvertimePenaltyCost() {
		return (int)gameControlVariables.getOvertimePenaltyCost();
	}
	
	
	//**************************************************
	public void UI_QuitGame () {
		GUIParserScript.closePopup();
		Application.Quit();
	}
	
	public void UI_ThisQuitGameConfirm () {
		Application.Quit();
	}
	
	public void UI_SaveGameConfirmWhenQuit() {
		GUIParserScript.closePopup();
		
		gameControlVariables.saveGame(defaultSaveName);
		sendDataToWeb();
		Application.Quit();
	}
	
	//loading function
	public void UI_LoadSavedGame(){
		GUIParserScript.createPopup("PopupLoadSavedGame");
	}
	
	public void UI_LoadSavedGameComfirmed() {
		loadSavedGame(defaultSaveName);
		GUIParserScript.closePopup();
	}
	
	//******************For a simpler implimentation than an option screen, simply load the game automatically***********
	public void continueSavedGame(){
		Debug.Log("Continue SavedGame");
		loadSavedGame(defaultSaveName);
	}
	
	
	//**********************Fail if truck cant load more gas
	public bool canLoadTruckNew(){
		VehicleScript s = gameControlVariables.getSelectedVehicle().GetComponent<VehicleScript>();
		return s.canLoadTruckNew();
	}
	
	//**************Webserving functions
	public void sendDataToWeb(){
		StartCoroutine(server_put_data());
	}
	private string replaceSlashes(string inString){
		string replacedString = string.Empty;
		foreach(char letter in inString){
			if (letter == '/') {
				replacedString += '-';
			} else {
				replacedString += letter;
			}
		}		
		return replacedString;
	}
	
	private string formatDate(System.DateTime thisDate) {
		string DateString = string.Empty;
		DateString += thisDate.Day.ToString() + "-";
		DateString += thisDate.Month.ToString() + "-";
		DateString += thisDate.Year.ToString();
		return DateString;
	}
	
	//uploads the player's score for the current scenario
	private IEnumerator server_put_data() {
		WWWForm form = new WWWForm();
		string startDate = formatDate(gameControlVariables.gameStart);
		string endDate = formatDate(gameControlVariables.gameEnd);
		
		form.AddField("action", "upload user score");
		form.AddField("learnerID",userID);
		form.AddField("startDate",startDate);
		form.AddField("finishDate",endDate);
		form.AddField("gameScenario",gameControlVariables.levelName);
		form.AddField("score",gameControlVariables.getScore().ToString());
		form.AddField("status",gameControlVariables.gameStatus);
		foreach(int session in gameControlVariables.sessions) {
			form.AddField("session",session.ToString());
		}
		
		WWW www = new WWW(webServerClass.address,form);
		//put into a pause until progress has been made
		
		yield return www;
		if (www.error == null) {
			Debug.Log ("Score upload completed successfully.");
		} else {
			Debug.Log("Score upload failed with the following error: " + www.error);
		}
		
	}
	
	private void UI_StartNewGame() {
		StartNewGame();
	}
	
	private void UI_selectedMap(List<object> arguments) {
		selectedMap = (arguments[0] as TextToolbar).getValue();
	}
	
	private void UI_selectedDifficulty(List<object> arguments) {
		selectedDifficulty = (arguments[0] as TextToolbar).getValue();
	}
	
	private void UI_startNewDay() {
		startNewDay();
	}
	
	private void UI_endDay() {
		endDay();
	}
	
	private void UI_removeLastCustomer() {
		removeLastCustomer();
	}
	
	private void UI_resetToDayStart() {
		resetToDayStart();
	}
	
	//called when the player has finished typing and clicks ok on the UI window,
	//the called function gets the input from the input field and assigns it to the session variable userID
	private void UI_userIDComfirmed() {
		TextField userIDField = GUIParserScript.getPopUpObjectPointer("userIDField") as TextField;
		if(userIDField != null && userIDField.stringToEdit != string.Empty){
			userID = userIDField.stringToEdit;
			GUIParserScript.closePopup();
		}
	}
	
	//*********************Game Saving in the all states. Hardcoded to save the file to the default file name at the moment)
	public void saveGameState() {
		gameControlVariables.saveGame(defaultSaveName);
	}
	
	/// <summary>
	/// Gets the background texture.
	/// </summary>
	/// <returns>The background texture.</returns>
	public Texture2D getBackGroundTexture() {
		return webFileLoadedTexture;
	}
}

/*
 * Builds a level at runtime from an XML text asset. Awake picks the asset for the current chapter
 * and level, parses it into xmlDoc and starts loadLevel, which reads each element type in a fixed
 * order and instantiates the matching prefab. Most elements carry their transform as flat
 * attributes such as position.x or rotation.w, parsed with the invariant culture so a dot is
 * always the decimal separator. Some elements get extra behaviour only when certain attributes are
 * present, such as a velocity that sets up a MoveObject with a list of points. The background is
 * chosen by chapter number rather than by XML, and the Player and Main Camera are set up last,
 * after every other object exists.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using System;
using System.Globalization;

/// <summary>
/// The prefab fields below are set in the Inspector and are read only by loadLevel. Each XML
/// element type maps to one of them, so a field left empty makes Instantiate throw as soon as that
/// element type appears.
/// </summary>
public class XmlLoader : MonoBehaviour {

	// Objetos a instanciar 
	public GameObject movilePlataformPrefab;
	/// <summary>
	/// Used for Plataform elements without a velocity attribute; those with one use
	/// movilePlataformPrefab. That prefab must already carry a MoveObject, because loadLevel
	/// fetches it with GetComponent instead of adding one. Both prefabs need a Plataform component.
	/// </summary>
	public GameObject plataformPrefab;
	/// <summary>
	/// Must carry a Character component; loadLevel writes gravityDirection and direction on it and
	/// may change the sign of normalSpeed.
	/// </summary>
	public GameObject playerPrefab;
	/// <summary>
	/// Must carry an Enemies component, which gets the same gravityDirection, direction and
	/// normalSpeed handling as the player.
	/// </summary>
	public GameObject enemyPrefab;
	/// <summary>
	/// Must carry a Goal component, whose invertedGravity flag comes from the XML.
	/// </summary>
	public GameObject goalPrefab;
	public GameObject keyPrefab;
	/// <summary>
	/// Must carry a Disc component, whose timmer value comes from the XML; the instance is named
	/// "Disco".
	/// </summary>
	public GameObject discPrefab;
	public GameObject doorPrefab;
	/// <summary>
	/// Instantiated once per SceneLimit element and named "SceneLimit"; its z scale is always
	/// forced to 4.
	/// </summary>
	public GameObject stageLimit;
	/// <summary>
	/// This and the following tutorial prefabs are picked by the exact name attribute of a
	/// TutorialObject element; handPrefab must carry a TutorialHand component.
	/// </summary>
	public GameObject flechaPrefab;
	public GameObject tapOncePrefab;
	public GameObject tapTwicePrefab;
	public GameObject tapThricePrefab;
	public GameObject handPrefab;
	/// <summary>
	/// Instantiated once per load from the first LevelManager element.
	/// </summary>
	public GameObject levelManagerPrefab;
	/// <summary>
	/// Needs a SpikeScript on the root or on a child, since its vel is set through
	/// GetComponentInChildren.
	/// </summary>
	public GameObject spikePlataformPrefab;
	/// <summary>
	/// Needs a FlipSpikeScriptAux on the root or on a child for sideSpike and sideSpikeStart.
	/// </summary>
	public GameObject flipSpikePlataformPrefab;
	/// <summary>
	/// Needs children named PositionA and PositionB. Each needs a SpriteRenderer on itself or below
	/// it, and a TeleporterSprite/GlowParticle path that ends in a ParticleSystem.
	/// </summary>
	public GameObject teleportPrefab;
	/// <summary>
	/// The background prefabs are chosen by chapter index, not by XML: index 0 uses
	/// backgroundAnimated1 and index 5 uses backgroundAnimated6.
	/// </summary>
	public GameObject backgroundAnimated1;
	public GameObject backgroundAnimated2;
	public GameObject backgroundAnimated3;
	public GameObject backgroundAnimated4;
	public GameObject backgroundAnimated5;
	public GameObject backgroundAnimated6;
	/// <summary>
	/// Needs a Plataform component and a direct child named End, whose world position comes from
	/// the XML.
	/// </summary>
	public GameObject slidePlataformPrefab;
	/// <summary>
	/// Used for the "FastForwardTutorial" name; "Hand_TutorialPM" uses SlidePlatTutorialPrefab
	/// below.
	/// </summary>
	public GameObject fastForwardTutorialPrefab;
	public GameObject SlidePlatTutorialPrefab;


	/// <summary>
	/// Filled once in Awake and only read afterwards by loadLevel, so loadLevel depends on Awake
	/// having parsed it first.
	/// </summary>
	private XmlDocument xmlDoc;

	// Use this for initialization
	void Awake(){
		// Con esto liberas memoria en tiempo de ejecución que ya no se usa
		Resources.UnloadUnusedAssets();
		// The asset is looked up by two indices from GameManager: currentChapter selects the entry
		// in ChapterScenes and currentLvl the TextAsset in its sceneList. Both ScenesManager.mySM
		// and GameManager._instance must already exist when this Awake runs.
		TextAsset file = null;
		// Si el usuario esta intentando jugar un nivel del juego accede al xml de las escenas del juego (directorio resources)
		file = ScenesManager.mySM.ChapterScenes[GameManager._instance.currentChapter].sceneList[GameManager._instance.currentLvl];

		// Importa el archivo xml leido a este script
		xmlDoc = new XmlDocument ();
		// LoadXml parses the whole text at once; malformed XML throws an XmlException here, and
		// then the coroutine below is never started.
		xmlDoc.LoadXml (file.text);
        // StartCoroutine runs loadLevel at once up to its first yield, and the only yield is the
        // final one, so every object is created inside this Awake call. The string form finds the
        // method by name, so renaming loadLevel means changing this string too.
        StartCoroutine("loadLevel");
    }

	/// <summary>
	/// Nothing is left for Start because the whole level is built during Awake.
	/// </summary>
	void Start(){
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Reads each element type from xmlDoc in turn and instantiates it. One instObj variable is
	/// reused for every created object, so each block assigns it before touching its components.
	/// Element types missing from the XML give empty lists and create nothing. LevelManager, Camera
	/// and Player are different: their first element is read unconditionally, so it must be
	/// present.
	/// </summary>
	IEnumerator loadLevel(){
        // Overwritten for each element before it is applied, so its default all-zero value never
        // reaches a transform.
        Quaternion rotation = new Quaternion();


        // En este caso todo siempre contiene un Player(sepa de dios que significa todo) y un Camera
        //podría estar en el ChapterManager como cualquier otro objeto cambiando mas o menos cosas

        //////////////////////////////////////////////////////////////////////////
        //                             Level Manager                            //
        //////////////////////////////////////////////////////////////////////////

        XmlNodeList levelManagerList = xmlDoc.GetElementsByTagName("LevelManager");
        // Only the first LevelManager element counts. Item(0) returns null when there is none, and
        // reading its attributes then throws.
        XmlNode levelManager = levelManagerList.Item(0);

        // The unlock setting is applied through a static LevelManager method, not on this
        // instance, and requires the PlattaformsUnlocked attribute.
        GameObject instObj = Instantiate(levelManagerPrefab);
        instObj.name = "LevelManager";
        // The comparison is exact and case-sensitive. "Blue" and "BlueAndRed" select their own
        // values, and any other text, even "blue", falls through to BlueRedAndYellow.
        if (levelManager.Attributes["PlattaformsUnlocked"].Value.Equals("Blue"))
        {
            LevelManager.SetPlataformsUnlocked(PlatformsUnloqued.Blue);

        }
        else if (levelManager.Attributes["PlattaformsUnlocked"].Value.Equals("BlueAndRed"))
        {
            LevelManager.SetPlataformsUnlocked(PlatformsUnloqued.BlueAndRed);
        }
        else
        {
            LevelManager.SetPlataformsUnlocked(PlatformsUnloqued.BlueRedAndYellow);
        }

        //////////////////////////////////////////////////////////////////////////
        //                             Tutorial objects                         //
        //////////////////////////////////////////////////////////////////////////

        XmlNodeList tutorialObjectsList = xmlDoc.GetElementsByTagName("TutorialObject");
        // Shared by every block below; each block overwrites both before applying them.
        Vector3 position;
        Vector3 scale;
       
        // Itera en cada objeto del xml
        foreach (XmlNode tutorialObject in tutorialObjectsList)
        {
            // The name attribute selects the prefab and also becomes the GameObject's name.
            string nameObject = tutorialObject.Attributes["name"].Value;
            // Names are matched exactly. "Hand_Tutorial" and "Hand_TutorialPM" are separate
            // entries that use different prefabs.
            if (nameObject.Equals("Flecha"))
            {
                instObj = Instantiate(flechaPrefab);
            }
            else if (nameObject.Equals("TapOnce"))
            {
                instObj = Instantiate(tapOncePrefab);
            }
            else if (nameObject.Equals("TapTwice"))
            {
                instObj = Instantiate(tapTwicePrefab);
            }
            else if (nameObject.Equals("TapThrice"))
            {
                instObj = Instantiate(tapThricePrefab);
            }
            else if (nameObject.Equals("Hand_Tutorial"))
            {
                instObj = Instantiate(handPrefab);
                // hand_taps is read only for this entry and must be a whole number such as "2";
                // text like "2.0" throws FormatException.
                instObj.GetComponent<TutorialHand>().taps = int.Parse(tutorialObject.Attributes["hand_taps"].Value, CultureInfo.InvariantCulture);

            }
            else if (nameObject.Equals("FastForwardTutorial"))
            {
                instObj = Instantiate(fastForwardTutorialPrefab);
            }
            else if (nameObject.Equals("Hand_TutorialPM"))
            {
                instObj = Instantiate(SlidePlatTutorialPrefab);
            }
            instObj.name = nameObject;

			// Lee las caracteristicas del objeto de xml
			position = new Vector3 (float.Parse(tutorialObject.Attributes ["position.x"].Value, CultureInfo.InvariantCulture),float.Parse(tutorialObject.Attributes ["position.y"].Value, CultureInfo.InvariantCulture),float.Parse(tutorialObject.Attributes ["position.z"].Value, CultureInfo.InvariantCulture));
			// Every numeric attribute is parsed with InvariantCulture, so "1.5" means one and a
			// half on any device. A value written as "1,5" parses as 15, because the invariant
			// culture treats the comma as a thousands separator.
			scale = new Vector3 (float.Parse(tutorialObject.Attributes ["scale.x"].Value, CultureInfo.InvariantCulture),float.Parse(tutorialObject.Attributes ["scale.y"].Value, CultureInfo.InvariantCulture),float.Parse(tutorialObject.Attributes ["scale.z"].Value, CultureInfo.InvariantCulture));
			// The four attributes fill the Quaternion fields as given, in x, y, z, w order, with
			// no normalisation; no rotation is written as 0, 0, 0, 1.
			rotation = new Quaternion(float.Parse(tutorialObject.Attributes ["rotation.x"].Value, CultureInfo.InvariantCulture),float.Parse(tutorialObject.Attributes ["rotation.y"].Value, CultureInfo.InvariantCulture),float.Parse(tutorialObject.Attributes ["rotation.z"].Value, CultureInfo.InvariantCulture),float.Parse(tutorialObject.Attributes ["rotation.w"].Value, CultureInfo.InvariantCulture));
			
            //añade al gameObject registrado anteriormente las caracteristicas leidas del xml
			instObj.transform.position = position;
			// Position, scale and rotation are independent properties of the object itself, so
			// setting them in this order gives the same result as any other order.
			instObj.transform.localScale = scale;
			instObj.transform.rotation = rotation;
		}

		//////////////////////////////////////////////////////////////////////////
		//                             Spike Plataforms  							//
		//////////////////////////////////////////////////////////////////////////
		
		XmlNodeList spikePlataformList = xmlDoc.GetElementsByTagName("SpikePlataform");

		// Itera en cada objeto del xml
		foreach (XmlNode spike in spikePlataformList)
		{
			instObj = Instantiate (spikePlataformPrefab);
			// Every spike platform gets the fixed name "SpikePlataform", and vel is its only extra
			// required attribute besides the transform.
			instObj.name = "SpikePlataform";
			// GetComponentInChildren returns the first SpikeScript on the root or any child.
			instObj.GetComponentInChildren<SpikeScript>().vel = float.Parse(spike.Attributes ["vel"].Value, CultureInfo.InvariantCulture);

			// Lee las caracteristicas de la plataforma de xml
			position = new Vector3 (float.Parse(spike.Attributes ["position.x"].Value, CultureInfo.InvariantCulture),float.Parse(spike.Attributes ["position.y"].Value, CultureInfo.InvariantCulture),float.Parse(spike.Attributes ["position.z"].Value, CultureInfo.InvariantCulture));
			scale = new Vector3 (float.Parse(spike.Attributes ["scale.x"].Value, CultureInfo.InvariantCulture),float.Parse(spike.Attributes ["scale.y"].Value, CultureInfo.InvariantCulture),float.Parse(spike.Attributes ["scale.z"].Value, CultureInfo.InvariantCulture));
			rotation = new Quaternion(float.Parse(spike.Attributes ["rotation.x"].Value, CultureInfo.InvariantCulture),float.Parse(spike.Attributes ["rotation.y"].Value, CultureInfo.InvariantCulture),float.Parse(spike.Attributes ["rotation.z"].Value, CultureInfo.InvariantCulture),float.Parse(spike.Attributes ["rotation.w"].Value, CultureInfo.InvariantCulture));
			
			//añade al gameObject registrado anteriormente las caracteristicas leidas del xml
			instObj.transform.position = position;
			instObj.transform.localScale = scale;
			instObj.transform.rotation = rotation;
		}

		//////////////////////////////////////////////////////////////////////////
		//                             Slide Plataforms                         //
		//////////////////////////////////////////////////////////////////////////
		XmlNodeList slidePlataformList = xmlDoc.GetElementsByTagName ("SlidePlataform");
		
		// Itera en cada objeto del xml
		foreach (XmlNode slide in slidePlataformList)
		{
			// Slide platforms need all of the usual transform attributes plus currentColor and
			// endPosition.x/y/z.
			instObj = Instantiate (slidePlataformPrefab);
			instObj.name = "SlidePlataform";
			
			// Lee las caracteristicas de la plataforma de xml
			position = new Vector3 (float.Parse(slide.Attributes["position.x"].Value, CultureInfo.InvariantCulture),float.Parse(slide.Attributes ["position.y"].Value, CultureInfo.InvariantCulture),float.Parse(slide.Attributes ["position.z"].Value, CultureInfo.InvariantCulture));
			// currentColor is passed on as raw text; how it is read is up to
			// Plataform.SetCurrentColorString.
			instObj.GetComponent<Plataform>().SetCurrentColorString(slide.Attributes["currentColor"].Value);
			scale = new Vector3 (float.Parse(slide.Attributes ["scale.x"].Value, CultureInfo.InvariantCulture),float.Parse(slide.Attributes ["scale.y"].Value, CultureInfo.InvariantCulture),float.Parse(slide.Attributes ["scale.z"].Value, CultureInfo.InvariantCulture));
			rotation = new Quaternion(float.Parse(slide.Attributes ["rotation.x"].Value, CultureInfo.InvariantCulture),float.Parse(slide.Attributes ["rotation.y"].Value, CultureInfo.InvariantCulture),float.Parse(slide.Attributes ["rotation.z"].Value, CultureInfo.InvariantCulture),float.Parse(slide.Attributes ["rotation.w"].Value, CultureInfo.InvariantCulture));
			
			//añade al gameObject registrado anteriormente las caracteristicas leidas del xml
			instObj.transform.position = position;
			instObj.transform.localScale = scale;
			instObj.transform.rotation = rotation;
			
			Vector3 endPosition = new Vector3 (float.Parse(slide.Attributes ["endPosition.x"].Value, CultureInfo.InvariantCulture),float.Parse(slide.Attributes ["endPosition.y"].Value, CultureInfo.InvariantCulture),float.Parse(slide.Attributes ["endPosition.z"].Value, CultureInfo.InvariantCulture));
			// End is moved after the root's position, scale and rotation are set, so endPosition
			// ends up as End's final world position. Setting it before the root transform would
			// let the root's later move, scale and rotation shift it away from that point.
			instObj.transform.FindChild("End").position = endPosition;
			
		}

		//////////////////////////////////////////////////////////////////////////
		//                             Teletransportador        			    //
		//////////////////////////////////////////////////////////////////////////

		XmlNodeList teleList = xmlDoc.GetElementsByTagName ("Teleporter");
		
		// Itera en cada objeto del xml
		foreach (XmlNode tele in teleList)
		{
			instObj = Instantiate (teleportPrefab);
			// The element is called Teleporter in the XML, but the created object is named
			// "Teleport".
			instObj.name = "Teleport";
			
			// Lee las caracteristicas del teletransportador de xml
			position = new Vector3 (float.Parse(tele.Attributes ["position.x"].Value, CultureInfo.InvariantCulture),float.Parse(tele.Attributes ["position.y"].Value, CultureInfo.InvariantCulture),float.Parse(tele.Attributes ["position.z"].Value, CultureInfo.InvariantCulture));
			scale = new Vector3 (float.Parse(tele.Attributes ["scale.x"].Value, CultureInfo.InvariantCulture),float.Parse(tele.Attributes ["scale.y"].Value, CultureInfo.InvariantCulture),float.Parse(tele.Attributes ["scale.z"].Value, CultureInfo.InvariantCulture));
			rotation = new Quaternion(float.Parse(tele.Attributes ["rotation.x"].Value, CultureInfo.InvariantCulture),float.Parse(tele.Attributes ["rotation.y"].Value, CultureInfo.InvariantCulture),float.Parse(tele.Attributes ["rotation.z"].Value, CultureInfo.InvariantCulture),float.Parse(tele.Attributes ["rotation.w"].Value, CultureInfo.InvariantCulture));
			// positionA and positionB are offsets in the teleporter root's own space. For example,
			// (-2, 0, 0) with a root scale of 2 places endpoint A four world units along the
			// root's negative x axis.
			Vector3 localPositionA = new Vector3 (float.Parse(tele.Attributes["positionA.x"].Value, CultureInfo.InvariantCulture), float.Parse(tele.Attributes["positionA.y"].Value, CultureInfo.InvariantCulture), float.Parse(tele.Attributes["positionA.z"].Value, CultureInfo.InvariantCulture));
			Vector3 localPositionB = new Vector3 (float.Parse(tele.Attributes["positionB.x"].Value, CultureInfo.InvariantCulture), float.Parse(tele.Attributes["positionB.y"].Value, CultureInfo.InvariantCulture), float.Parse(tele.Attributes["positionB.z"].Value, CultureInfo.InvariantCulture));
			//añade al gameObject registrado anteriormente las caracteristicas leidas del xml
			instObj.transform.position = position;
			// These are local positions, so setting them before the root's scale and rotation is
			// fine: they keep their values, and the later scale and rotation are applied on top.
			instObj.transform.Find ("PositionA").localPosition = localPositionA;
			instObj.transform.Find ("PositionB").localPosition = localPositionB;
			instObj.transform.localScale = scale;
			instObj.transform.rotation = rotation;

			//Si la posición A o B de los teletransportadores se ha añadido el comportamiento de movimiento al gameObject y se leen las características
            if (tele.Attributes["velocityA"] != null)
            {
                // An endpoint moves only when it has a velocity attribute. velocityA alone turns
                // PositionA into a MoveObject, and endPositionA.x/y/z then become required.
                instObj.transform.Find("PositionA").gameObject.AddComponent(typeof(MoveObject));
                instObj.transform.Find("PositionA").GetComponent<MoveObject>().velocity = float.Parse(tele.Attributes["velocityA"].Value, CultureInfo.InvariantCulture);
                Vector3 endPosition = new Vector3 (float.Parse (tele.Attributes ["endPositionA.x"].Value, CultureInfo.InvariantCulture), float.Parse (tele.Attributes ["endPositionA.y"].Value, CultureInfo.InvariantCulture), float.Parse (tele.Attributes ["endPositionA.z"].Value, CultureInfo.InvariantCulture));
                instObj.transform.Find("PositionA").gameObject.GetComponent<MoveObject>().endPosition = endPosition;
                // Recorre los puntos de la lista de posiciones

                int countPoint = 0;
                // Endpoint A reads its points from the plain pointList0, pointList1 names, the
                // same ones platforms, discs and keys use; endpoint B reads from pointListB0,
                // pointListB1 instead.
                MoveObject moveObject = instObj.transform.Find("PositionA").GetComponent<MoveObject>();
                // Counts consecutive attributes from index 0 and stops at the first missing one.
                // With pointList0, pointList1 and pointList3, countPoint ends at 2 and pointList3
                // is ignored; with no pointList0 the array is empty.
                while (true)
                {
                    string nameAtt = "pointList" + countPoint;
					if(tele.Attributes[nameAtt] == null)
					{
						break;
					}
                    countPoint++;
                }
				// The array is sized to exactly the counted number of points and replaces whatever
				// the component held before.
				moveObject.pointLists = new Vector3[countPoint];
				for(int i = 0; i< countPoint; i++)
				{
					// Each point is written as "(1.5,2,0)". Splitting on commas gives "(1.5", "2"
					// and "0)", and the parentheses are stripped from the first and last parts.
					// Spaces around the numbers are accepted by float.Parse; fewer than three
					// parts throws IndexOutOfRangeException, and any part past the third is
					// ignored.
					string[] splitArr = tele.Attributes ["pointList" + i].Value.Split(new char[]{','});
					float x = float.Parse(splitArr [0].Replace ("(", string.Empty), CultureInfo.InvariantCulture);
					float y = float.Parse (splitArr [1], CultureInfo.InvariantCulture);
					float z = float.Parse (splitArr [2].Replace (")", string.Empty), CultureInfo.InvariantCulture);
					moveObject.pointLists[i] = new Vector3 (x, y, z);
				}


            }
            // Endpoint B follows the same steps with its own attribute names: velocityB,
            // endPositionB.x/y/z and pointListB0, pointListB1 and so on.
            if (tele.Attributes["velocityB"] != null)
            {
                instObj.transform.Find("PositionB").gameObject.AddComponent(typeof(MoveObject));
                instObj.transform.Find("PositionB").GetComponent<MoveObject>().velocity = float.Parse(tele.Attributes["velocityB"].Value, CultureInfo.InvariantCulture);
                Vector3 endPosition = new Vector3 (float.Parse (tele.Attributes ["endPositionB.x"].Value, CultureInfo.InvariantCulture), float.Parse (tele.Attributes ["endPositionB.y"].Value, CultureInfo.InvariantCulture), float.Parse (tele.Attributes ["endPositionB.z"].Value, CultureInfo.InvariantCulture));
                instObj.transform.Find("PositionB").gameObject.GetComponent<MoveObject>().endPosition = endPosition;
                // Cuenta el número de puntos que tienen la lista de posiciones

                int countPoint = 0;
                MoveObject moveObject = instObj.transform.Find("PositionB").GetComponent<MoveObject>();
                while (true)
                {
                    string nameAtt = "pointListB" + countPoint;
					if(tele.Attributes[nameAtt] != null)
					{
						countPoint++;
					}
					else
					{
						break;
					}
				}
				// The points array is built only when the MoveObject lookup returned a component;
				// the counting loop above runs either way.
				if(moveObject != null)
				{
					moveObject.pointLists = new Vector3[countPoint];
					// Itera en cada punto de la lista y gurda en el array pointLists del moveObject
					for(int i = 0; i< countPoint; i++)
					{
						string[] splitArr = tele.Attributes ["pointListB" + i].Value.Split(new char[]{','});
						float x = float.Parse(splitArr [0].Replace ("(", string.Empty), CultureInfo.InvariantCulture);
						float y = float.Parse (splitArr [1], CultureInfo.InvariantCulture);
						float z = float.Parse (splitArr [2].Replace (")", string.Empty), CultureInfo.InvariantCulture);
						moveObject.pointLists[i] = new Vector3 (x, y, z);
					}
				}
            }
            // Both endpoint colours are applied whether or not the endpoints move, so all eight
            // colorA and colorB attributes are required for every teleporter. Each channel is a
            // float in Unity's 0 to 1 range; for example, colorA.A = 0.5 gives half alpha.
            instObj.transform.Find("PositionA").GetComponentInChildren<SpriteRenderer>().color = new Color (float.Parse(tele.Attributes["colorA.R"].Value, CultureInfo.InvariantCulture), float.Parse(tele.Attributes["colorA.G"].Value, CultureInfo.InvariantCulture), float.Parse(tele.Attributes["colorA.B"].Value, CultureInfo.InvariantCulture), float.Parse(tele.Attributes["colorA.A"].Value, CultureInfo.InvariantCulture));
            instObj.transform.Find("PositionB").GetComponentInChildren<SpriteRenderer>().color = new Color (float.Parse(tele.Attributes["colorB.R"].Value, CultureInfo.InvariantCulture), float.Parse(tele.Attributes["colorB.G"].Value, CultureInfo.InvariantCulture), float.Parse(tele.Attributes["colorB.B"].Value, CultureInfo.InvariantCulture), float.Parse(tele.Attributes["colorB.A"].Value, CultureInfo.InvariantCulture));
            // The same colour attributes are parsed again for each endpoint's glow particles, so
            // sprite and glow always get the same colour.
            instObj.transform.Find("PositionA").Find("TeleporterSprite").Find("GlowParticle").GetComponent<ParticleSystem>().startColor = new Color (float.Parse(tele.Attributes["colorA.R"].Value, CultureInfo.InvariantCulture), float.Parse(tele.Attributes["colorA.G"].Value, CultureInfo.InvariantCulture), float.Parse(tele.Attributes["colorA.B"].Value, CultureInfo.InvariantCulture), float.Parse(tele.Attributes["colorA.A"].Value, CultureInfo.InvariantCulture));
            instObj.transform.Find("PositionB").Find("TeleporterSprite").Find("GlowParticle").GetComponent<ParticleSystem>().startColor = new Color (float.Parse(tele.Attributes["colorB.R"].Value, CultureInfo.InvariantCulture), float.Parse(tele.Attributes["colorB.G"].Value, CultureInfo.InvariantCulture), float.Parse(tele.Attributes["colorB.B"].Value, CultureInfo.InvariantCulture), float.Parse(tele.Attributes["colorB.A"].Value, CultureInfo.InvariantCulture));
		}
		
		//////////////////////////////////////////////////////////////////////////
		//                             Flip Spike Plataforms  						//
		//////////////////////////////////////////////////////////////////////////
		
		XmlNodeList flipSpikePlataformList = xmlDoc.GetElementsByTagName("FlipSpikePlataform");
		
		// Itera en cada objeto del xml
		foreach (XmlNode flipSpike in flipSpikePlataformList)
		{
			instObj = Instantiate (flipSpikePlataformPrefab);
			instObj.name = "FlipSpikePlataform";

			// Both values must be whole numbers. The two GetComponentInChildren calls return the
			// same first FlipSpikeScriptAux found on the root or its children.
			instObj.GetComponentInChildren<FlipSpikeScriptAux>().sideSpike = int.Parse(flipSpike.Attributes ["sideSpike"].Value, CultureInfo.InvariantCulture);
			instObj.GetComponentInChildren<FlipSpikeScriptAux>().sideSpikeStart = int.Parse(flipSpike.Attributes ["sideSpikeStart"].Value, CultureInfo.InvariantCulture);

			// Lee las caracteristicas de la plataforma de xml
			position = new Vector3 (float.Parse(flipSpike.Attributes ["position.x"].Value, CultureInfo.InvariantCulture),float.Parse(flipSpike.Attributes ["position.y"].Value, CultureInfo.InvariantCulture),float.Parse(flipSpike.Attributes ["position.z"].Value, CultureInfo.InvariantCulture));
			scale = new Vector3 (float.Parse(flipSpike.Attributes ["scale.x"].Value, CultureInfo.InvariantCulture),float.Parse(flipSpike.Attributes ["scale.y"].Value, CultureInfo.InvariantCulture),float.Parse(flipSpike.Attributes ["scale.z"].Value, CultureInfo.InvariantCulture));
			rotation = new Quaternion(float.Parse(flipSpike.Attributes ["rotation.x"].Value, CultureInfo.InvariantCulture),float.Parse(flipSpike.Attributes ["rotation.y"].Value, CultureInfo.InvariantCulture),float.Parse(flipSpike.Attributes ["rotation.z"].Value, CultureInfo.InvariantCulture),float.Parse(flipSpike.Attributes ["rotation.w"].Value, CultureInfo.InvariantCulture));
			
			//añade al gameObject registrado anteriormente las caracteristicas leidas del xml
			instObj.transform.position = position;
			instObj.transform.localScale = scale;
			instObj.transform.rotation = rotation;
		}
		
		//////////////////////////////////////////////////////////////////////////
		//                             Plataforms                               //
		//////////////////////////////////////////////////////////////////////////
		
		XmlNodeList plataformList = xmlDoc.GetElementsByTagName("Plataform");
		
		//Itera sobre las plataformas de xml
		foreach (XmlNode plataform in plataformList) 
		{
			// Si tiene la velocidad puesta es móvil, y se lee su abriburo
			if(plataform.Attributes["velocity"] != null)
			{
				// The presence of a velocity attribute alone decides that a platform moves and
				// picks movilePlataformPrefab; its value is then parsed as the speed.
				instObj = Instantiate(movilePlataformPrefab);
				instObj.name = "MoviblePlataform";
				// MoveObject is fetched here, not added, so a moving-platform prefab without one
				// makes this line throw.
				instObj.GetComponent<MoveObject>().velocity = float.Parse (plataform.Attributes["velocity"].Value, CultureInfo.InvariantCulture);
				Vector3 endPosition = new Vector3 (float.Parse (plataform.Attributes ["endPosition.x"].Value, CultureInfo.InvariantCulture),float.Parse (plataform.Attributes ["endPosition.y"].Value, CultureInfo.InvariantCulture),float.Parse (plataform.Attributes ["endPosition.z"].Value, CultureInfo.InvariantCulture));
				instObj.GetComponent<MoveObject>().endPosition = endPosition;
				// Cuenta el número de puntos que tienen la lista de posiciones

				int countPoint = 0;
				MoveObject moveObject = instObj.GetComponent<MoveObject>();
				// The same consecutive count as the teleporter points: it stops at the first
				// missing pointListN.
				while(true)
				{
					string nameAtt = "pointList" + countPoint;
					if(plataform.Attributes[nameAtt] != null)
					{
						countPoint++;
					}
					else
					{
						break;
					}
				}
				
				moveObject.pointLists = new Vector3[countPoint];
				// Itera en cada punto de la lista y gurda en el array pointLists del moveObject
				for(int i = 0; i< countPoint; i++)
				{
					// Points use the same "(x,y,z)" format as the teleporter points.
					string[] splitArr = plataform.Attributes ["pointList" + i].Value.Split(new char[]{','});
					float x = float.Parse(splitArr [0].Replace ("(", string.Empty), CultureInfo.InvariantCulture);
					float y = float.Parse (splitArr [1], CultureInfo.InvariantCulture);
					float z = float.Parse (splitArr [2].Replace (")", string.Empty), CultureInfo.InvariantCulture);
					moveObject.pointLists[i] = new Vector3 (x, y, z);
				}
			}
			else 
			{
				// Sino es una plataforma estática
				instObj = Instantiate(plataformPrefab);
				instObj.name = "Plataform";
                if(plataform.Attributes["plataformForTutorial"] != null)
                {
                    // plataformForTutorial is optional and read only for static platforms.
                    // bool.Parse accepts "true" or "false" in any letter case, and anything else,
                    // such as "1", throws FormatException.
                    instObj.GetComponent<Plataform>().plataformForTutorial = bool.Parse(plataform.Attributes["plataformForTutorial"].Value);
                }
			}
			// Runs for both branches, so every Plataform element needs currentColor, and both
			// prefabs need a Plataform component.
			instObj.GetComponent<Plataform>().SetCurrentColorString(plataform.Attributes["currentColor"].Value);
			// Lee las caracteristicas de la plataforma de xml
			position = new Vector3 (float.Parse (plataform.Attributes ["position.x"].Value, CultureInfo.InvariantCulture),float.Parse (plataform.Attributes ["position.y"].Value, CultureInfo.InvariantCulture),float.Parse (plataform.Attributes ["position.z"].Value, CultureInfo.InvariantCulture));
			scale = new Vector3 (float.Parse (plataform.Attributes ["scale.x"].Value, CultureInfo.InvariantCulture),float.Parse (plataform.Attributes ["scale.y"].Value, CultureInfo.InvariantCulture),float.Parse (plataform.Attributes ["scale.z"].Value, CultureInfo.InvariantCulture));
			rotation = new Quaternion (float.Parse (plataform.Attributes ["rotation.x"].Value, CultureInfo.InvariantCulture),float.Parse (plataform.Attributes ["rotation.y"].Value, CultureInfo.InvariantCulture),float.Parse (plataform.Attributes ["rotation.z"].Value, CultureInfo.InvariantCulture),float.Parse (plataform.Attributes ["rotation.w"].Value, CultureInfo.InvariantCulture));

			//añade al gameObject registrado anteriormente las caracteristicas leidas del xml
			instObj.transform.position = position;
			instObj.transform.localScale = scale;
			instObj.transform.rotation = rotation;
		}
		
		//////////////////////////////////////////////////////////////////////////
		//                             Disc                                     //
		//////////////////////////////////////////////////...............////////
		
		XmlNodeList discList = xmlDoc.GetElementsByTagName("Disc");
		
		// Itera para todo los elementos del tipo Disc
		foreach (XmlNode disc in discList) 
		{
			instObj = Instantiate(discPrefab);
			instObj.name = "Disco";
			// timmer is required for every disc and is parsed as a float.
			instObj.GetComponent<Disc>().timmer = float.Parse (disc.Attributes["timmer"].Value, CultureInfo.InvariantCulture);

			// Lee las caracteristicas del disco de xml
			position = new Vector3(float.Parse(disc.Attributes["position.x"].Value, CultureInfo.InvariantCulture),float.Parse(disc.Attributes["position.y"].Value, CultureInfo.InvariantCulture),float.Parse(disc.Attributes["position.z"].Value, CultureInfo.InvariantCulture));
			scale = new Vector3(float.Parse(disc.Attributes["scale.x"].Value, CultureInfo.InvariantCulture),float.Parse(disc.Attributes["scale.y"].Value, CultureInfo.InvariantCulture),float.Parse(disc.Attributes["scale.z"].Value, CultureInfo.InvariantCulture));
			rotation = new Quaternion(float.Parse(disc.Attributes["rotation.x"].Value, CultureInfo.InvariantCulture),float.Parse(disc.Attributes["rotation.y"].Value, CultureInfo.InvariantCulture),float.Parse(disc.Attributes["rotation.z"].Value, CultureInfo.InvariantCulture),float.Parse(disc.Attributes["rotation.w"].Value, CultureInfo.InvariantCulture));
			
			//añade al gameObject registrado anteriormente las caracteristicas leidas del xml
			instObj.transform.position = position;
			instObj.transform.localScale = scale;
			instObj.transform.rotation = rotation;

			// A moving disc reuses the same prefab with a MoveObject added at load time, after its
			// transform is already set. Its endPosition and pointList attributes follow the
			// platform rules.
			if(disc.Attributes["velocity"] != null)
			{
				instObj.AddComponent(typeof(MoveObject));
				instObj.GetComponent<MoveObject>().velocity = float.Parse (disc.Attributes["velocity"].Value, CultureInfo.InvariantCulture);
				Vector3 endPosition = new Vector3 (float.Parse (disc.Attributes ["endPosition.x"].Value, CultureInfo.InvariantCulture),float.Parse (disc.Attributes ["endPosition.y"].Value, CultureInfo.InvariantCulture),float.Parse (disc.Attributes ["endPosition.z"].Value, CultureInfo.InvariantCulture));
				instObj.GetComponent<MoveObject>().endPosition = endPosition;
				// Cuenta el número de puntos que tienen la lista de posiciones

				int countPoint = 0;
				MoveObject moveObject = instObj.GetComponent<MoveObject>();
				while(true)
				{
					string nameAtt = "pointList" + countPoint;
					if(disc.Attributes[nameAtt] != null)
					{
						countPoint++;
					}
					else
					{
						break;
					}
				}
				
				moveObject.pointLists = new Vector3[countPoint];
				// Itera en cada punto de la lista y gurda en el array pointLists del moveObject
				for(int i = 0; i< countPoint; i++)
				{
					string[] splitArr = disc.Attributes ["pointList" + i].Value.Split(new char[]{','});
					float x = float.Parse(splitArr [0].Replace ("(", string.Empty), CultureInfo.InvariantCulture);
					float y = float.Parse (splitArr [1], CultureInfo.InvariantCulture);
					float z = float.Parse (splitArr [2].Replace (")", string.Empty), CultureInfo.InvariantCulture);
					moveObject.pointLists[i] = new Vector3 (x, y, z);
				}
			
			}
		}
		//////////////////////////////////////////////////////////////////////////
		//                             Enemies                                  //
		//////////////////////////////////////////////////...............////////
		
		XmlNodeList enemyList = xmlDoc.GetElementsByTagName("Enemy");
		
		// Itera para todo los elementos del tipo Enemigo
		foreach (XmlNode enemy in enemyList) 
		{
			// Lee sus caracteristicas y las añade directameente al constructor de Obj
			position = new Vector3(float.Parse(enemy.Attributes["position.x"].Value, CultureInfo.InvariantCulture),float.Parse(enemy.Attributes["position.y"].Value, CultureInfo.InvariantCulture),float.Parse(enemy.Attributes["position.z"].Value, CultureInfo.InvariantCulture));
			scale = new Vector3(float.Parse(enemy.Attributes["scale.x"].Value, CultureInfo.InvariantCulture),float.Parse(enemy.Attributes["scale.y"].Value, CultureInfo.InvariantCulture),float.Parse(enemy.Attributes["scale.z"].Value, CultureInfo.InvariantCulture));
			rotation = new Quaternion(float.Parse(enemy.Attributes["rotation.x"].Value, CultureInfo.InvariantCulture),float.Parse(enemy.Attributes["rotation.y"].Value, CultureInfo.InvariantCulture),float.Parse(enemy.Attributes["rotation.z"].Value, CultureInfo.InvariantCulture),float.Parse(enemy.Attributes["rotation.w"].Value, CultureInfo.InvariantCulture));
			// Enemies get their position and rotation through Instantiate itself, while their
			// scale is applied afterwards.
			instObj = Instantiate (enemyPrefab, position, rotation);
			instObj.name = "Enemy";

			// Añade los parámetros de velocidad y gravedad que no estaban en el constructor
			instObj.GetComponent<Enemies>().gravityDirection = int.Parse (enemy.Attributes["gravityDirection"].Value, CultureInfo.InvariantCulture);
			instObj.GetComponent<Enemies>().direction = int.Parse (enemy.Attributes["direction"].Value, CultureInfo.InvariantCulture);
			// normalSpeed is made negative only when direction is negative and the prefab's speed
			// is still positive. Direction -1 with speed 3 gives -3, while an already negative
			// speed is left as it is, so the sign is never flipped back. A direction of 0 or above
			// keeps the prefab's speed unchanged.
			if(instObj.GetComponent<Enemies>().direction < 0 && instObj.GetComponent<Enemies>().normalSpeed > 0)
			{
				instObj.GetComponent<Enemies>().normalSpeed *= -1f;
			}
			instObj.transform.localScale = scale;
		}

		//////////////////////////////////////////////////////////////////////////
		//                             SceneLimits                              //
		//////////////////////////////////////////////////////////////////////////
		
		XmlNodeList sceneLimitList = xmlDoc.GetElementsByTagName("SceneLimit");
		
		// Itera para todo los elementos del tipo SceneLimit
		foreach (XmlNode sceneLimit in sceneLimitList) 
		{
			// Lee sus caracteristicas y las añade directameente al constructor
			position = new Vector3 (float.Parse(sceneLimit.Attributes["position.x"].Value, CultureInfo.InvariantCulture),float.Parse(sceneLimit.Attributes["position.y"].Value, CultureInfo.InvariantCulture),float.Parse(sceneLimit.Attributes["position.z"].Value, CultureInfo.InvariantCulture));
			// The z scale is fixed at 4 and scale.z is never read, so every scene limit has the
			// same depth whatever the XML says.
			scale = new Vector3 (float.Parse(sceneLimit.Attributes["scale.x"].Value, CultureInfo.InvariantCulture),float.Parse(sceneLimit.Attributes["scale.y"].Value, CultureInfo.InvariantCulture),4f);
			rotation = new Quaternion (float.Parse(sceneLimit.Attributes["rotation.x"].Value, CultureInfo.InvariantCulture),float.Parse(sceneLimit.Attributes["rotation.y"].Value, CultureInfo.InvariantCulture),float.Parse(sceneLimit.Attributes["rotation.z"].Value, CultureInfo.InvariantCulture),float.Parse(sceneLimit.Attributes["rotation.w"].Value, CultureInfo.InvariantCulture));
			// Position and rotation are applied by Instantiate, and scale afterwards, as with
			// enemies.
			instObj = Instantiate (stageLimit, position, rotation);
			instObj.name = "SceneLimit";

			instObj.transform.localScale = scale;
		}

		//////////////////////////////////////////////////////////////////////////
		//                             Goal                                     //
		//////////////////////////////////////////////////////////////////////////
		
		XmlNodeList goalList = xmlDoc.GetElementsByTagName("Goal");

		// Itera para todo los elementos del tipo Goal
		foreach (XmlNode goal in goalList) 
		{
			instObj = Instantiate(goalPrefab);
			instObj.name = "Goal";

			// Lee sus caracteristicas de xml
			position = new Vector3(float.Parse(goal.Attributes["position.x"].Value, CultureInfo.InvariantCulture),float.Parse(goal.Attributes["position.y"].Value, CultureInfo.InvariantCulture),float.Parse(goal.Attributes["position.z"].Value, CultureInfo.InvariantCulture));
			scale = new Vector3(float.Parse(goal.Attributes["scale.x"].Value, CultureInfo.InvariantCulture),float.Parse(goal.Attributes["scale.y"].Value, CultureInfo.InvariantCulture),float.Parse(goal.Attributes["scale.z"].Value, CultureInfo.InvariantCulture));
			rotation = new Quaternion(float.Parse(goal.Attributes["rotation.x"].Value, CultureInfo.InvariantCulture),float.Parse(goal.Attributes["rotation.y"].Value, CultureInfo.InvariantCulture),float.Parse(goal.Attributes["rotation.z"].Value, CultureInfo.InvariantCulture),float.Parse(goal.Attributes["rotation.w"].Value, CultureInfo.InvariantCulture));
			
			instObj.transform.position = position;
			instObj.transform.localScale = scale;
			instObj.transform.rotation = rotation;
			// invertedGravity is required and goes through bool.Parse, so it must be "true" or
			// "false" in any letter case.
			instObj.GetComponent<Goal>().invertedGravity = bool.Parse(goal.Attributes["invertedGravity"].Value);
		}
		
		//////////////////////////////////////////////////////////////////////////
		//                             Key                                      //
		//////////////////////////////////////////////////////////////////////////

		XmlNodeList keyList = xmlDoc.GetElementsByTagName("Key");
		// Itera para todo los elementos del tipo Key
		foreach (XmlNode key in keyList) 
		{
			instObj = Instantiate(keyPrefab);
			instObj.name = "Key";
			// Lee sus caracteristicas de xml
			position = new Vector3(float.Parse(key.Attributes["position.x"].Value, CultureInfo.InvariantCulture),float.Parse(key.Attributes["position.y"].Value, CultureInfo.InvariantCulture),float.Parse(key.Attributes["position.z"].Value, CultureInfo.InvariantCulture));
			scale = new Vector3(float.Parse(key.Attributes["scale.x"].Value, CultureInfo.InvariantCulture),float.Parse(key.Attributes["scale.y"].Value, CultureInfo.InvariantCulture),float.Parse(key.Attributes["scale.z"].Value, CultureInfo.InvariantCulture));
			rotation = new Quaternion(float.Parse(key.Attributes["rotation.x"].Value, CultureInfo.InvariantCulture),float.Parse(key.Attributes["rotation.y"].Value, CultureInfo.InvariantCulture),float.Parse(key.Attributes["rotation.z"].Value, CultureInfo.InvariantCulture),float.Parse(key.Attributes["rotation.w"].Value, CultureInfo.InvariantCulture));
		
			instObj.transform.position = position;
			instObj.transform.localScale = scale;
			instObj.transform.rotation = rotation;

			// Keys move only when velocity is present, with the same MoveObject setup and
			// pointList rules as discs.
			if(key.Attributes["velocity"] != null)
			{
				instObj.AddComponent(typeof(MoveObject));
				instObj.GetComponent<MoveObject>().velocity = float.Parse (key.Attributes["velocity"].Value, CultureInfo.InvariantCulture);
				Vector3 endPosition = new Vector3 (float.Parse (key.Attributes ["endPosition.x"].Value, CultureInfo.InvariantCulture),float.Parse (key.Attributes ["endPosition.y"].Value, CultureInfo.InvariantCulture),float.Parse (key.Attributes ["endPosition.z"].Value, CultureInfo.InvariantCulture));
				instObj.GetComponent<MoveObject>().endPosition = endPosition;
				// Cuenta el número de puntos que tienen la lista de posiciones
				
				int countPoint = 0;
				MoveObject moveObject = instObj.GetComponent<MoveObject>();
				while(true)
				{
					string nameAtt = "pointList" + countPoint;
					if(key.Attributes[nameAtt] != null)
					{
						countPoint++;
					}
					else
					{
						break;
					}
				}
				
				moveObject.pointLists = new Vector3[countPoint];
				// Itera en cada punto de la lista y gurda en el array pointLists del moveObject
				for(int i = 0; i< countPoint; i++)
				{
					string[] splitArr = key.Attributes ["pointList" + i].Value.Split(new char[]{','});
					float x = float.Parse(splitArr [0].Replace ("(", string.Empty), CultureInfo.InvariantCulture);
					float y = float.Parse (splitArr [1], CultureInfo.InvariantCulture);
					float z = float.Parse (splitArr [2].Replace (")", string.Empty), CultureInfo.InvariantCulture);
					moveObject.pointLists[i] = new Vector3 (x, y, z);
				}
				
			}
		}

		//////////////////////////////////////////////////////////////////////////
		//                             Door                                     //
		//////////////////////////////////////////////////////////////////////////

		XmlNodeList doorList = xmlDoc.GetElementsByTagName("Door");
		// Itera para todo los elementos del tipo Door
		foreach (XmlNode door in doorList) 
		{
			// Doors take nothing from the XML beyond their transform.
			instObj = Instantiate(doorPrefab);
			instObj.name = "Door";
			// Lee sus caracteristicas de xml
			position = new Vector3(float.Parse(door.Attributes["position.x"].Value, CultureInfo.InvariantCulture),float.Parse(door.Attributes["position.y"].Value, CultureInfo.InvariantCulture),float.Parse(door.Attributes["position.z"].Value, CultureInfo.InvariantCulture));
			scale = new Vector3(float.Parse(door.Attributes["scale.x"].Value, CultureInfo.InvariantCulture),float.Parse(door.Attributes["scale.y"].Value, CultureInfo.InvariantCulture),float.Parse(door.Attributes["scale.z"].Value, CultureInfo.InvariantCulture));
			rotation = new Quaternion(float.Parse(door.Attributes["rotation.x"].Value, CultureInfo.InvariantCulture),float.Parse(door.Attributes["rotation.y"].Value, CultureInfo.InvariantCulture),float.Parse(door.Attributes["rotation.z"].Value, CultureInfo.InvariantCulture),float.Parse(door.Attributes["rotation.w"].Value, CultureInfo.InvariantCulture));
			
			instObj.transform.position = position;
			instObj.transform.localScale = scale;
			instObj.transform.rotation = rotation;

		}

		//////////////////////////////////////////////////////////////////////////
		//                             Animated Background                      //
		//////////////////////////////////////////////////////////////////////////
		if(GameManager._instance.currentChapter+1 == 1)
		{
			// The chapter number is the zero-based currentChapter plus one. Index 0 selects
			// backgroundAnimated1, index 5 selects backgroundAnimated6, and any other index, such
			// as 6, also falls back to backgroundAnimated1.
			instObj = Instantiate(backgroundAnimated1);
			// The branches for chapters one to four clear this component's references to the other
			// three of the first four backgrounds; backgroundAnimated5 and backgroundAnimated6
			// stay set in every branch.
			backgroundAnimated2 = null;
			backgroundAnimated3 = null;
			backgroundAnimated4 = null;
		}
		else if(GameManager._instance.currentChapter+1 == 2)
		{
			instObj = Instantiate(backgroundAnimated2);
			backgroundAnimated1 = null;
			backgroundAnimated3 = null;
			backgroundAnimated4 = null;
		}
		else if(GameManager._instance.currentChapter+1 == 3)
		{
			instObj = Instantiate(backgroundAnimated3);
			backgroundAnimated1 = null;
			backgroundAnimated2 = null;
			backgroundAnimated4 = null;
		}
		else if(GameManager._instance.currentChapter+1 == 4)
		{
			instObj = Instantiate(backgroundAnimated4);
			backgroundAnimated1 = null;
			backgroundAnimated2 = null;
			backgroundAnimated3 = null;
		}
		else if(GameManager._instance.currentChapter+1 == 5)
		{
			// Chapters five and six instantiate their background without clearing any references.
			instObj = Instantiate(backgroundAnimated5);
		}
		else if(GameManager._instance.currentChapter+1 == 6)
		{
			instObj = Instantiate(backgroundAnimated6);
		}
		else
		{
			instObj = Instantiate(backgroundAnimated1);
		}
			
		

        //////////////////////////////////////////////////////////////////////////
        //                             Camera & Player                          //
        //////////////////////////////////////////////////////////////////////////

        XmlNodeList cameraList = xmlDoc.GetElementsByTagName("Camera");
		// The Camera element is read here but applied only after the player is created. Like
		// Player, its first element must exist or the later attribute reads throw.
		XmlNode camera = cameraList.Item(0);
		// GameObject.Find looks for an active object named exactly "Main Camera"; if none is found
		// the result is null, and the camera assignments below throw.
		GameObject mainCam = GameObject.Find("Main Camera");
		
		XmlNodeList playerList = xmlDoc.GetElementsByTagName ("Player");
		// Only the first Player element is used; any further ones are ignored.
		XmlNode player = playerList.Item(0);
		position = new Vector3 (float.Parse(player.Attributes["position.x"].Value, CultureInfo.InvariantCulture),float.Parse(player.Attributes["position.y"].Value, CultureInfo.InvariantCulture),float.Parse(player.Attributes["position.z"].Value, CultureInfo.InvariantCulture));
		scale = new Vector3 (float.Parse(player.Attributes["scale.x"].Value, CultureInfo.InvariantCulture),float.Parse(player.Attributes["scale.y"].Value, CultureInfo.InvariantCulture),float.Parse(player.Attributes["scale.z"].Value, CultureInfo.InvariantCulture));
		rotation = new Quaternion (float.Parse(player.Attributes["rotation.x"].Value, CultureInfo.InvariantCulture),float.Parse(player.Attributes["rotation.y"].Value, CultureInfo.InvariantCulture),float.Parse(player.Attributes["rotation.z"].Value, CultureInfo.InvariantCulture),float.Parse(player.Attributes["rotation.w"].Value, CultureInfo.InvariantCulture));
		// The player is created after every other level object, background included, with its
		// position and rotation passed to Instantiate.
		instObj = Instantiate (playerPrefab, position, rotation);
		instObj.name = "Player";

		instObj.GetComponent<Character> ().gravityDirection = int.Parse (player.Attributes ["gravityDirection"].Value, CultureInfo.InvariantCulture);
		instObj.GetComponent<Character> ().direction = int.Parse (player.Attributes ["direction"].Value, CultureInfo.InvariantCulture);
		
		// Same rule as for enemies: only a negative direction with a still positive normalSpeed
		// flips the sign.
		if(instObj.GetComponent<Character> ().direction < 0 && instObj.GetComponent<Character> ().normalSpeed > 0) 
		{
			instObj.GetComponent<Character> ().normalSpeed *= -1f;
		}
		
		instObj.transform.localScale = scale;

		position = new Vector3 (float.Parse(camera.Attributes["position.x"].Value, CultureInfo.InvariantCulture), float.Parse(camera.Attributes["position.y"].Value, CultureInfo.InvariantCulture), float.Parse(camera.Attributes["position.z"].Value, CultureInfo.InvariantCulture));
		scale = new Vector3 (float.Parse(camera.Attributes["scale.x"].Value, CultureInfo.InvariantCulture), float.Parse(camera.Attributes["scale.y"].Value, CultureInfo.InvariantCulture), float.Parse(camera.Attributes["scale.z"].Value, CultureInfo.InvariantCulture));
		rotation = new Quaternion (float.Parse(camera.Attributes["rotation.x"].Value, CultureInfo.InvariantCulture), float.Parse(camera.Attributes["rotation.y"].Value, CultureInfo.InvariantCulture),float.Parse(camera.Attributes["rotation.z"].Value, CultureInfo.InvariantCulture), float.Parse(camera.Attributes["rotation.w"].Value, CultureInfo.InvariantCulture));
		
		// The camera keeps the transform the scene gave it until these three assignments overwrite
		// it with the XML values.
		mainCam.transform.position = position;
		mainCam.transform.localScale = scale;
		mainCam.transform.rotation = rotation;

        // CameraFollow.topLimit alone decides whether a CameraFollow is added; once it is, the
        // other three limits and CameraFollow.followY become required.
        if (camera.Attributes["CameraFollow.topLimit"] != null)
        {
            // The limits are set right after AddComponent in the same call, so they are in place
            // before the new component's Start runs.
            CameraFollow c = mainCam.AddComponent<CameraFollow>();
            c.topLimit = float.Parse(camera.Attributes["CameraFollow.topLimit"].Value, CultureInfo.InvariantCulture);
            c.leftLimit = float.Parse(camera.Attributes["CameraFollow.leftLimit"].Value, CultureInfo.InvariantCulture);
            c.bottomLimit = float.Parse(camera.Attributes["CameraFollow.bottomLimit"].Value, CultureInfo.InvariantCulture);
            c.rightLimit = float.Parse(camera.Attributes["CameraFollow.rightLimit"].Value, CultureInfo.InvariantCulture);
            c.followY = bool.Parse(camera.Attributes["CameraFollow.followY"].Value);
        }
        // oSize is required and becomes the orthographic size, which is half the view's height in
        // world units. The Main Camera object must have a Camera component.
        mainCam.GetComponent<Camera>().orthographicSize = float.Parse(camera.Attributes["oSize"].Value, CultureInfo.InvariantCulture);
        // The single yield comes after everything is built, so the coroutine resumes one frame
        // later only to finish, doing no further work.
        yield return null;
	}

	
}

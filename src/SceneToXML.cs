using UnityEngine;
using System.Xml;
using System.Xml.XPath;
using UnityEngine.SceneManagement;

/// <summary>
/// Exports the active scene's layout to an XML file named after the scene. It runs once, from
/// Start, so the file is written as soon as this component becomes active in a level.
/// </summary>
public class SceneToXML : MonoBehaviour
{
    string filePath;
    XmlDocument xmlDoc;

    // Use this for initialization
    void Start()
    {
        xmlDoc = new XmlDocument();
        // The ".xml" extension is added only at save time. The path sits under
        // Application.dataPath, so the Scenes/XML folder must already exist there or Save throws.
        filePath = Application.dataPath + "/Scenes/XML/" + SceneManager.GetActiveScene().name;
        TransformSceneToXML();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Element order in the file follows the order of the sections below: platforms, enemies, keys,
    /// teleporters, doors, discs, goals, player, level manager, tutorial objects, limits,
    /// background, camera. Within one tag, order follows FindGameObjectsWithTag, which does not
    /// promise a stable order. A reader should match elements by name, not by position.
    /// </summary>
    void TransformSceneToXML()
    {
        XmlNode root = xmlDoc.CreateElement("Scene");
        xmlDoc.AppendChild(root);

        // Only active objects are found by tag. The element written depends on the object's exact
        // name, so a renamed or cloned object such as "Plataform (1)" matches no branch and is
        // silently left out.
        GameObject[] Plataforms = GameObject.FindGameObjectsWithTag("Plataform");
        foreach (GameObject p in Plataforms)
        {
            // Plain and moving platforms share the "Plataform" element. Their extra attributes
            // tell them apart: plataformForTutorial for plain ones, endPosition, velocity and
            // pointListN for moving ones.
            if (p.name == "MoviblePlataform" || p.name == "Plataform")
            {
                XmlElement Plataforma = xmlDoc.CreateElement("Plataform");
                Vector3 position = p.transform.position;
                Quaternion rotation = p.transform.rotation;
                Vector3 scale = p.transform.localScale;
                // This assumes every object named "Plataform" or "MoviblePlataform" carries a
                // Plataform component. Without one, this line throws and nothing is saved.
                string color = p.GetComponent<Plataform>().GetCurrentColorString();

                // Floats are written with the current culture's ToString. On a system that uses a
                // comma as the decimal separator, 1.5 becomes "1,5", so any reader must parse with
                // the same culture.
                Plataforma.SetAttribute("position.x", position.x.ToString());
                Plataforma.SetAttribute("position.y", position.y.ToString());
                Plataforma.SetAttribute("position.z", position.z.ToString());

                Plataforma.SetAttribute("rotation.x", rotation.x.ToString());
                Plataforma.SetAttribute("rotation.y", rotation.y.ToString());
                Plataforma.SetAttribute("rotation.z", rotation.z.ToString());
                Plataforma.SetAttribute("rotation.w", rotation.w.ToString());

                Plataforma.SetAttribute("scale.x", scale.x.ToString());
                Plataforma.SetAttribute("scale.y", scale.y.ToString());
                Plataforma.SetAttribute("scale.z", scale.z.ToString());

                Plataforma.SetAttribute("currentColor", color);

                if (p.name == "Plataform")
                {
                    Plataforma.SetAttribute("plataformForTutorial", p.GetComponent<Plataform>().plataformForTutorial.ToString());
                }

                if (p.name == "MoviblePlataform")
                {
                    Vector3 endPosition = p.GetComponent<MoveObject>().endPosition;
                    float velocity = p.GetComponent<MoveObject>().velocity;
                    Plataforma.SetAttribute("endPosition.x", endPosition.x.ToString());
                    Plataforma.SetAttribute("endPosition.y", endPosition.y.ToString());
                    Plataforma.SetAttribute("endPosition.z", endPosition.z.ToString());
                    Plataforma.SetAttribute("velocity", velocity.ToString());
                    // Each path point becomes its own attribute, pointList0, pointList1 and so on.
                    // The value is Vector3.ToString, for example "(1.0, 2.0, 0.0)", rounded to one
                    // decimal, unlike the full-precision x/y/z attributes above.
                    Vector3[] pointList = p.GetComponent<MoveObject>().pointLists;
                    int point = 0;
                    foreach (Vector3 v in pointList)
                    {
                        Plataforma.SetAttribute("pointList" + point.ToString(), v.ToString());
                        point++;
                    }
                }
                root.AppendChild(Plataforma);

            }
            else if (p.name == "FlipSpikePlataform")
            {
                XmlElement Plataforma = xmlDoc.CreateElement("FlipSpikePlataform");
                Vector3 position = p.transform.position;
                Quaternion rotation = p.transform.rotation;
                Vector3 scale = p.transform.localScale;
                
                Plataforma.SetAttribute("position.x", position.x.ToString());
                Plataforma.SetAttribute("position.y", position.y.ToString());
                Plataforma.SetAttribute("position.z", position.z.ToString());

                Plataforma.SetAttribute("rotation.x", rotation.x.ToString());
                Plataforma.SetAttribute("rotation.y", rotation.y.ToString());
                Plataforma.SetAttribute("rotation.z", rotation.z.ToString());
                Plataforma.SetAttribute("rotation.w", rotation.w.ToString());

                Plataforma.SetAttribute("scale.x", scale.x.ToString());
                Plataforma.SetAttribute("scale.y", scale.y.ToString());
                Plataforma.SetAttribute("scale.z", scale.z.ToString());

                // The spike settings are read from a child object, not from the platform itself.
                string sideSpikeStart = p.GetComponentInChildren<FlipSpikeScriptAux>().sideSpikeStart.ToString();
                string sideSpike = p.GetComponentInChildren<FlipSpikeScriptAux>().sideSpike.ToString();
                Plataforma.SetAttribute("sideSpike", sideSpike);
                Plataforma.SetAttribute("sideSpikeStart", sideSpikeStart);
                root.AppendChild(Plataforma);
            }
            else if (p.name == "SpikePlataform")
            {
                XmlElement Plataforma = xmlDoc.CreateElement("SpikePlataform");
                Vector3 position = p.transform.position;
                Quaternion rotation = p.transform.rotation;
                Vector3 scale = p.transform.localScale;

                Plataforma.SetAttribute("position.x", position.x.ToString());
                Plataforma.SetAttribute("position.y", position.y.ToString());
                Plataforma.SetAttribute("position.z", position.z.ToString());

                Plataforma.SetAttribute("rotation.x", rotation.x.ToString());
                Plataforma.SetAttribute("rotation.y", rotation.y.ToString());
                Plataforma.SetAttribute("rotation.z", rotation.z.ToString());
                Plataforma.SetAttribute("rotation.w", rotation.w.ToString());

                Plataforma.SetAttribute("scale.x", scale.x.ToString());
                Plataforma.SetAttribute("scale.y", scale.y.ToString());
                Plataforma.SetAttribute("scale.z", scale.z.ToString());

                string vel = p.GetComponentInChildren<SpikeScript>().vel.ToString();
                Plataforma.SetAttribute("vel", vel);

                root.AppendChild(Plataforma);


            }
            else if (p.name == "SlidePlataform")
            {
                XmlElement Plataforma = xmlDoc.CreateElement("SlidePlataform");
                Vector3 position = p.transform.position;
                Quaternion rotation = p.transform.rotation;
                Vector3 scale = p.transform.localScale;
                Plataforma.SetAttribute("position.x", position.x.ToString());
                Plataforma.SetAttribute("position.y", position.y.ToString());
                Plataforma.SetAttribute("position.z", position.z.ToString());

                Plataforma.SetAttribute("rotation.x", rotation.x.ToString());
                Plataforma.SetAttribute("rotation.y", rotation.y.ToString());
                Plataforma.SetAttribute("rotation.z", rotation.z.ToString());
                Plataforma.SetAttribute("rotation.w", rotation.w.ToString());

                Plataforma.SetAttribute("scale.x", scale.x.ToString());
                Plataforma.SetAttribute("scale.y", scale.y.ToString());
                Plataforma.SetAttribute("scale.z", scale.z.ToString());

                string color = p.GetComponent<Plataform>().GetCurrentColorString();
                Plataforma.SetAttribute("currentColor", color);

                // For slide platforms, the end point is the world position of a child called
                // "End", not a MoveObject value. That child must exist, or FindChild returns null
                // and this line throws.
                Vector3 endPosition = p.transform.FindChild("End").position;

                Plataforma.SetAttribute("endPosition.x", endPosition.x.ToString());
                Plataforma.SetAttribute("endPosition.y", endPosition.y.ToString());
                Plataforma.SetAttribute("endPosition.z", endPosition.z.ToString());

                root.AppendChild(Plataforma);
            }
        }

        GameObject[] Enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject enemy in Enemies)
        {
            Vector3 position = enemy.transform.position;
            Quaternion rotation = enemy.transform.rotation;
            Vector3 scale = enemy.transform.localScale;

            XmlElement e = xmlDoc.CreateElement("Enemy");
            e.SetAttribute("position.x", position.x.ToString());
            e.SetAttribute("position.y", position.y.ToString());
            e.SetAttribute("position.z", position.z.ToString());

            e.SetAttribute("rotation.x", rotation.x.ToString());
            e.SetAttribute("rotation.y", rotation.y.ToString());
            e.SetAttribute("rotation.z", rotation.z.ToString());
            e.SetAttribute("rotation.w", rotation.w.ToString());

            e.SetAttribute("scale.x", scale.x.ToString());
            e.SetAttribute("scale.y", scale.y.ToString());
            e.SetAttribute("scale.z", scale.z.ToString());

            e.SetAttribute("gravityDirection", enemy.GetComponent<Enemies>().gravityDirection.ToString());
            e.SetAttribute("direction", enemy.GetComponent<Enemies>().direction.ToString());

            root.AppendChild(e);
        }

        GameObject[] Keys = GameObject.FindGameObjectsWithTag("Key");
        foreach (GameObject Key in Keys)
        {
            Vector3 position = Key.transform.position;
            Quaternion rotation = Key.transform.rotation;
            Vector3 scale = Key.transform.localScale;

            XmlElement key = xmlDoc.CreateElement("Key");
            key.SetAttribute("position.x", position.x.ToString());
            key.SetAttribute("position.y", position.y.ToString());
            key.SetAttribute("position.z", position.z.ToString());

            key.SetAttribute("rotation.x", rotation.x.ToString());
            key.SetAttribute("rotation.y", rotation.y.ToString());
            key.SetAttribute("rotation.z", rotation.z.ToString());
            key.SetAttribute("rotation.w", rotation.w.ToString());

            key.SetAttribute("scale.x", scale.x.ToString());
            key.SetAttribute("scale.y", scale.y.ToString());
            key.SetAttribute("scale.z", scale.z.ToString());

            // Keys can be static. The movement attributes are written only when a MoveObject is
            // attached.
            MoveObject move = Key.GetComponent<MoveObject>();
            if (move != null)
            {
                Vector3 endPosition = move.endPosition;
                float velocity = move.velocity;
                key.SetAttribute("endPosition.x", endPosition.x.ToString());
                key.SetAttribute("endPosition.y", endPosition.y.ToString());
                key.SetAttribute("endPosition.z", endPosition.z.ToString());
                key.SetAttribute("velocity", velocity.ToString());
                Vector3[] pointList = move.pointLists;
                int point = 0;
                foreach (Vector3 v in pointList)
                {
                    key.SetAttribute("pointList" + point.ToString(), v.ToString());
                    point++;
                }
            }
            root.AppendChild(key);

        }
        GameObject[] Teleporters = GameObject.FindGameObjectsWithTag("Teleporter");
        foreach (GameObject Teleporter in Teleporters)
        {
            Vector3 position = Teleporter.transform.position;
            Quaternion rotation = Teleporter.transform.rotation;
            Vector3 scale = Teleporter.transform.localScale;

            // Both child markers, "PositionA" and "PositionB", must exist. Their local positions,
            // which are relative to the teleporter, are stored rather than world positions.
            Vector3 positionA = Teleporter.transform.Find("PositionA").localPosition;
            Vector3 positionB = Teleporter.transform.Find("PositionB").localPosition;

            XmlElement teleporter = xmlDoc.CreateElement("Teleporter");
            teleporter.SetAttribute("position.x", position.x.ToString());
            teleporter.SetAttribute("position.y", position.y.ToString());
            teleporter.SetAttribute("position.z", position.z.ToString());

            teleporter.SetAttribute("positionA.x", positionA.x.ToString());
            teleporter.SetAttribute("positionA.y", positionA.y.ToString());
            teleporter.SetAttribute("positionA.z", positionA.z.ToString());

            teleporter.SetAttribute("positionB.x", positionB.x.ToString());
            teleporter.SetAttribute("positionB.y", positionB.y.ToString());
            teleporter.SetAttribute("positionB.z", positionB.z.ToString());

            teleporter.SetAttribute("rotation.x", rotation.x.ToString());
            teleporter.SetAttribute("rotation.y", rotation.y.ToString());
            teleporter.SetAttribute("rotation.z", rotation.z.ToString());
            teleporter.SetAttribute("rotation.w", rotation.w.ToString());

            teleporter.SetAttribute("scale.x", scale.x.ToString());
            teleporter.SetAttribute("scale.y", scale.y.ToString());
            teleporter.SetAttribute("scale.z", scale.z.ToString());

            MoveObject moveA = Teleporter.transform.Find("PositionA").GetComponent<MoveObject>();
            if (moveA != null)
            {
                Vector3 endPositionA = moveA.endPosition;
                float velocityA = moveA.velocity;
                teleporter.SetAttribute("endPositionA.x", endPositionA.x.ToString());
                teleporter.SetAttribute("endPositionA.y", endPositionA.y.ToString());
                teleporter.SetAttribute("endPositionA.z", endPositionA.z.ToString());
                teleporter.SetAttribute("velocityA", velocityA.ToString());
                Vector3[] pointList = moveA.pointLists;
                int point = 0;
                foreach (Vector3 v in pointList)
                {
                    // The path points of end A and end B both use the pointListN names on one
                    // element. If both ends move, B's points overwrite A's at the same indices.
                    teleporter.SetAttribute("pointList" + point.ToString(), v.ToString());
                    point++;
                }
            }
            // Appending the same node a second time, at the end of this loop, moves it to the end
            // of root rather than adding a copy. Attributes set after this line still appear in
            // the saved file.
            root.AppendChild(teleporter);

            MoveObject moveB = Teleporter.transform.Find("PositionB").GetComponent<MoveObject>();
            if (moveB != null)
            {
                Vector3 endPositionB = moveB.endPosition;
                float velocityB = moveB.velocity;
                teleporter.SetAttribute("endPositionB.x", endPositionB.x.ToString());
                teleporter.SetAttribute("endPositionB.y", endPositionB.y.ToString());
                teleporter.SetAttribute("endPositionB.z", endPositionB.z.ToString());
                teleporter.SetAttribute("velocityB", velocityB.ToString());

                Vector3[] pointList = moveB.pointLists;
                int point = 0;
                foreach (Vector3 v in pointList)
                {
                    teleporter.SetAttribute("pointList" + point.ToString(), v.ToString());
                    point++;
                }
            }

            // Each teleporter end needs a SpriteRenderer on itself or on a child. Its colour is
            // saved as four 0 to 1 float channels.
            Color colorA = Teleporter.transform.Find("PositionA").GetComponentInChildren<SpriteRenderer>().color;
            colorA.r.ToString();
            teleporter.SetAttribute("colorA.R", colorA.r.ToString());
            teleporter.SetAttribute("colorA.G", colorA.g.ToString());
            teleporter.SetAttribute("colorA.B", colorA.b.ToString());
            teleporter.SetAttribute("colorA.A", colorA.a.ToString());


            Color colorB = Teleporter.transform.Find("PositionB").GetComponentInChildren<SpriteRenderer>().color;
            colorB.r.ToString();
            teleporter.SetAttribute("colorB.R", colorB.r.ToString());
            teleporter.SetAttribute("colorB.G", colorB.g.ToString());
            teleporter.SetAttribute("colorB.B", colorB.b.ToString());
            teleporter.SetAttribute("colorB.A", colorB.a.ToString());

            root.AppendChild(teleporter);
        }

        GameObject[] Doors = GameObject.FindGameObjectsWithTag("Door");
        foreach (GameObject Door in Doors)
        {
            Vector3 position = Door.transform.position;
            Quaternion rotation = Door.transform.rotation;
            Vector3 scale = Door.transform.localScale;

            XmlElement door = xmlDoc.CreateElement("Door");
            door.SetAttribute("position.x", position.x.ToString());
            door.SetAttribute("position.y", position.y.ToString());
            door.SetAttribute("position.z", position.z.ToString());

            door.SetAttribute("rotation.x", rotation.x.ToString());
            door.SetAttribute("rotation.y", rotation.y.ToString());
            door.SetAttribute("rotation.z", rotation.z.ToString());
            door.SetAttribute("rotation.w", rotation.w.ToString());

            door.SetAttribute("scale.x", scale.x.ToString());
            door.SetAttribute("scale.y", scale.y.ToString());
            door.SetAttribute("scale.z", scale.z.ToString());

            root.AppendChild(door);
        }

        // The tag "Disco" is used to find discs, but the element written is named "Disc".
        GameObject[] Discs = GameObject.FindGameObjectsWithTag("Disco");
        foreach (GameObject Disc in Discs)
        {
            Vector3 position = Disc.transform.position;
            Quaternion rotation = Disc.transform.rotation;
            Vector3 scale = Disc.transform.localScale;

            XmlElement disc = xmlDoc.CreateElement("Disc");
            disc.SetAttribute("position.x", position.x.ToString());
            disc.SetAttribute("position.y", position.y.ToString());
            disc.SetAttribute("position.z", position.z.ToString());

            disc.SetAttribute("rotation.x", rotation.x.ToString());
            disc.SetAttribute("rotation.y", rotation.y.ToString());
            disc.SetAttribute("rotation.z", rotation.z.ToString());
            disc.SetAttribute("rotation.w", rotation.w.ToString());

            disc.SetAttribute("scale.x", scale.x.ToString());
            disc.SetAttribute("scale.y", scale.y.ToString());
            disc.SetAttribute("scale.z", scale.z.ToString());

            disc.SetAttribute("timmer", Disc.GetComponent<Disc>().timmer.ToString());

            MoveObject move = Disc.GetComponent<MoveObject>();
            if (move != null)
            {
                Vector3 endPosition = move.endPosition;
                float velocity = move.velocity;


                disc.SetAttribute("endPosition.x", endPosition.x.ToString());
                disc.SetAttribute("endPosition.y", endPosition.y.ToString());
                disc.SetAttribute("endPosition.z", endPosition.z.ToString());
                // This writes the same rotation.w value already set above, so the attribute does
                // not change.
                disc.SetAttribute("rotation.w", rotation.w.ToString());
                disc.SetAttribute("velocity", velocity.ToString());
                Vector3[] pointList = move.pointLists;
                int point = 0;
                foreach (Vector3 v in pointList)
                {
                    disc.SetAttribute("pointList" + point.ToString(), v.ToString());
                    point++;
                }
            }

            root.AppendChild(disc);
        }
        // Objects tagged "Girl" are stored as "Goal" elements, and each one must carry a Goal
        // component.
        GameObject[] Girls = GameObject.FindGameObjectsWithTag("Girl");
        foreach (GameObject Girl in Girls)
        {
            Vector3 position = Girl.transform.position;
            Quaternion rotation = Girl.transform.rotation;
            Vector3 scale = Girl.transform.localScale;

            XmlElement girl = xmlDoc.CreateElement("Goal");
            girl.SetAttribute("position.x", position.x.ToString());
            girl.SetAttribute("position.y", position.y.ToString());
            girl.SetAttribute("position.z", position.z.ToString());

            girl.SetAttribute("rotation.x", rotation.x.ToString());
            girl.SetAttribute("rotation.y", rotation.y.ToString());
            girl.SetAttribute("rotation.z", rotation.z.ToString());
            girl.SetAttribute("rotation.w", rotation.w.ToString());

            girl.SetAttribute("scale.x", scale.x.ToString());
            girl.SetAttribute("scale.y", scale.y.ToString());
            girl.SetAttribute("scale.z", scale.z.ToString());

            girl.SetAttribute("invertedGravity", Girl.GetComponent<Goal>().invertedGravity.ToString());

            root.AppendChild(girl);
        }
        // The player is found by the exact name "Player". If it is missing or inactive, Find
        // returns null and the export throws before anything is saved.
        GameObject player = GameObject.Find("Player");
        Vector3 positionPlayer = player.transform.position;
        Quaternion rotationPlayer = player.transform.rotation;
        Vector3 scalePlayer = player.transform.localScale;
        XmlElement p_player = xmlDoc.CreateElement("Player");
        p_player.SetAttribute("position.x", positionPlayer.x.ToString());
        p_player.SetAttribute("position.y", positionPlayer.y.ToString());
        p_player.SetAttribute("position.z", positionPlayer.z.ToString());

        p_player.SetAttribute("rotation.x", rotationPlayer.x.ToString());
        p_player.SetAttribute("rotation.y", rotationPlayer.y.ToString());
        p_player.SetAttribute("rotation.z", rotationPlayer.z.ToString());
        p_player.SetAttribute("rotation.w", rotationPlayer.w.ToString());

        p_player.SetAttribute("scale.x", scalePlayer.x.ToString());
        p_player.SetAttribute("scale.y", scalePlayer.y.ToString());
        p_player.SetAttribute("scale.z", scalePlayer.z.ToString());

        p_player.SetAttribute("gravityDirection", player.GetComponent<Character>().gravityDirection.ToString());
        p_player.SetAttribute("direction", player.GetComponent<Character>().direction.ToString());

        root.AppendChild(p_player);


        XmlElement lManager = xmlDoc.CreateElement("LevelManager");
        // Any value other than Blue or BlueAndRed is written as "BlueRedAndYellow", so a new
        // unlock state added later would be saved under that name.
        if (LevelManager.GetPlatformsUnloqued == PlatformsUnloqued.Blue)
        {
            lManager.SetAttribute("PlattaformsUnlocked", "Blue");
        }
        else if (LevelManager.GetPlatformsUnloqued == PlatformsUnloqued.BlueAndRed)
        {
            lManager.SetAttribute("PlattaformsUnlocked", "BlueAndRed");
        }
        else
        {
            lManager.SetAttribute("PlattaformsUnlocked", "BlueRedAndYellow");
        }
        root.AppendChild(lManager);
        GameObject[] TutorialObjects = GameObject.FindGameObjectsWithTag("TutorialObjects");

        foreach (GameObject tuto in TutorialObjects)
        {
            Vector3 position = tuto.transform.position;
            Quaternion rotation = tuto.transform.rotation;
            Vector3 scale = tuto.transform.localScale;

            XmlElement tutorial = xmlDoc.CreateElement("TutorialObject");
            tutorial.SetAttribute("name", tuto.name);
            tutorial.SetAttribute("position.x", position.x.ToString());
            tutorial.SetAttribute("position.y", position.y.ToString());
            tutorial.SetAttribute("position.z", position.z.ToString());

            tutorial.SetAttribute("rotation.x", rotation.x.ToString());
            tutorial.SetAttribute("rotation.y", rotation.y.ToString());
            tutorial.SetAttribute("rotation.z", rotation.z.ToString());
            tutorial.SetAttribute("rotation.w", rotation.w.ToString());

            tutorial.SetAttribute("scale.x", scale.x.ToString());
            tutorial.SetAttribute("scale.y", scale.y.ToString());
            tutorial.SetAttribute("scale.z", scale.z.ToString());

            // Only the object named "Hand_Tutorial" gets a tap count, and it must carry a
            // TutorialHand component.
            if (tuto.name == "Hand_Tutorial")
            {
                tutorial.SetAttribute("hand_taps", tuto.GetComponent<TutorialHand>().taps.ToString());
            }

            root.AppendChild(tutorial);
        }

        // Scene limits
        GameObject[] SceneLimits = GameObject.FindGameObjectsWithTag("SceneLimit");
        foreach (GameObject limit in SceneLimits)
        {
            Vector3 position = limit.transform.position;
            Quaternion rotation = limit.transform.rotation;
            Vector3 scale = limit.transform.localScale;

            XmlElement sceneLimit = xmlDoc.CreateElement("SceneLimit");
            sceneLimit.SetAttribute("position.x", position.x.ToString());
            sceneLimit.SetAttribute("position.y", position.y.ToString());
            sceneLimit.SetAttribute("position.z", position.z.ToString());

            sceneLimit.SetAttribute("rotation.x", rotation.x.ToString());
            sceneLimit.SetAttribute("rotation.y", rotation.y.ToString());
            sceneLimit.SetAttribute("rotation.z", rotation.z.ToString());
            sceneLimit.SetAttribute("rotation.w", rotation.w.ToString());

            sceneLimit.SetAttribute("scale.x", scale.x.ToString());
            sceneLimit.SetAttribute("scale.y", scale.y.ToString());
            sceneLimit.SetAttribute("scale.z", scale.z.ToString());

            root.AppendChild(sceneLimit);
        }

        // Background
        XmlElement bgLevel = xmlDoc.CreateElement("Background");
        // Only the first background found is recorded, checked from 1 to 6. If none exists, the
        // Background element is still written, but with no attribute.
        if (GameObject.Find("BackGround1") != null)
        {
            bgLevel.SetAttribute("Background", "1");
        }
        else if (GameObject.Find("BackGround2") != null)
        {
            bgLevel.SetAttribute("Background", "2");
        }
        else if (GameObject.Find("BackGround3") != null)
        {
            bgLevel.SetAttribute("Background", "3");
        }
        else if (GameObject.Find("BackGround4") != null)
        {
            bgLevel.SetAttribute("Background", "4");
        }
        else if (GameObject.Find("BackGround5") != null)
        {
            bgLevel.SetAttribute("Background", "5");
        }
        else if (GameObject.Find("BackGround6") != null)
        {
            bgLevel.SetAttribute("Background", "6");
        }                
        root.AppendChild(bgLevel);

        // Main camera
        GameObject mainCamera = GameObject.Find("Main Camera");
        XmlElement camera = xmlDoc.CreateElement("Camera");
        Vector3 cameraPs = mainCamera.transform.position;
        Quaternion cameraRot = mainCamera.transform.rotation;
        Vector3 cameraScale = mainCamera.transform.localScale;
        float cameraOrthoSize = mainCamera.GetComponent<Camera>().orthographicSize;

        camera.SetAttribute("position.x", cameraPs.x.ToString());
        camera.SetAttribute("position.y", cameraPs.y.ToString());
        camera.SetAttribute("position.z", cameraPs.z.ToString());

        camera.SetAttribute("rotation.x", cameraRot.x.ToString());
        camera.SetAttribute("rotation.y", cameraRot.y.ToString());
        camera.SetAttribute("rotation.z", cameraRot.z.ToString());
        camera.SetAttribute("rotation.w", cameraRot.w.ToString());

        camera.SetAttribute("scale.x", cameraScale.x.ToString());
        camera.SetAttribute("scale.y", cameraScale.y.ToString());
        camera.SetAttribute("scale.z", cameraScale.z.ToString());

        camera.SetAttribute("oSize", cameraOrthoSize.ToString());

        // The follow limits are saved only when a CameraFollow is attached. Otherwise, a reader
        // gets the camera transform and size alone.
        if (mainCamera.GetComponent<CameraFollow>() != null) {
            camera.SetAttribute("CameraFollow.topLimit", mainCamera.GetComponent<CameraFollow>().topLimit.ToString());
            camera.SetAttribute("CameraFollow.bottomLimit", mainCamera.GetComponent<CameraFollow>().bottomLimit.ToString());
            camera.SetAttribute("CameraFollow.leftLimit", mainCamera.GetComponent<CameraFollow>().leftLimit.ToString());
            camera.SetAttribute("CameraFollow.rightLimit", mainCamera.GetComponent<CameraFollow>().rightLimit.ToString());
            camera.SetAttribute("CameraFollow.followY", mainCamera.GetComponent<CameraFollow>().followY.ToString());
        }

        root.AppendChild(camera);
        
        // Save overwrites any file with the same name. The whole document is built in memory
        // first, so a throw anywhere above leaves any earlier file unchanged.
        xmlDoc.Save(filePath + ".xml");
    }
}

/*
 * When the component starts, it reads the active scene and writes its layout to an XML file named
 * after that scene, under Scenes/XML in the data folder. Start sets the path and a fresh
 * XmlDocument, then TransformSceneToXML fills one Scene root in a fixed order: platforms of
 * several kinds, enemies, keys, teleporters, doors, discs, goals, the single player, the level
 * unlock state, tutorial objects, scene limits, the background and the camera. Most elements carry
 * world position, a rotation quaternion and local scale, plus fields read from that object's own
 * components. The document is saved only after every object has been read, so an exception part
 * way through writes no new file.
 */
using UnityEngine;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;
using UnityEngine.SceneManagement;

/// <summary>
/// The export runs from Start and reads whatever scene is active at that moment, so this component
/// has to be placed in the scene being exported.
/// </summary>
public class SceneToXML : MonoBehaviour
{
    /// <summary>
    /// Holds the output path without its extension; Save adds .xml, so a scene named Level3 is
    /// written to dataPath/Scenes/XML/Level3.xml.
    /// </summary>
    string filePath;
    /// <summary>
    /// Start creates this document and TransformSceneToXML fills and saves it, so it must exist
    /// before the export runs.
    /// </summary>
    XmlDocument xmlDoc;

    // Use this for initialization
    void Start()
    {
        // A fresh document is needed for each export, because an XmlDocument accepts only one root
        // element and appending a second Scene root to a used one would throw.
        xmlDoc = new XmlDocument();
        // Application.dataPath is the Assets folder in the editor and the player's data folder in
        // a build, so the target folder differs between the two; Scenes/XML must already exist
        // there.
        filePath = Application.dataPath + "/Scenes/XML/" + SceneManager.GetActiveScene().name;
        // Runs once, on the component's first frame, so objects that are moved or spawned later
        // are not captured.
        TransformSceneToXML();
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Builds one element per exported object under a single Scene root and writes the file at the
    /// end. Tag and name lookups see only active objects, and a missing required component or child
    /// throws before Save is reached.
    /// </summary>
    void TransformSceneToXML()
    {
        // Every element below is appended to this root in the order the loops run, so platforms
        // come first and the camera last.
        XmlNode root = xmlDoc.CreateElement("Scene");
        xmlDoc.AppendChild(root);

        // FindGameObjectsWithTag throws if the tag is not defined in the project and promises no
        // order, so platform elements can come out in any sequence.
        GameObject[] Plataforms = GameObject.FindGameObjectsWithTag("Plataform");
        foreach (GameObject p in Plataforms)
        {
            // The branch is chosen by exact object name, so a tagged object renamed to something
            // like Plataform (1) matches none of the five names and is left out without any
            // message. Plain and moving platforms share one Plataform element and differ only in
            // the extra attributes that follow.
            if (p.name == "MoviblePlataform" || p.name == "Plataform")
            {
                XmlElement Plataforma = xmlDoc.CreateElement("Plataform");
                // Position is taken in world space but scale is the object's own localScale, so a
                // parent's scale is not folded into the stored size.
                Vector3 position = p.transform.position;
                // The rotation is stored as four quaternion components rather than Euler angles;
                // an unrotated object writes x, y and z as 0 and w as 1.
                Quaternion rotation = p.transform.rotation;
                Vector3 scale = p.transform.localScale;
                // Requires a Plataform component on the object; without one, GetComponent returns
                // null, this call throws and the export ends.
                string color = p.GetComponent<Plataform>().GetCurrentColorString();

                // Numbers are written in the invariant culture, so 1.5 stays "1.5" on a system that
                // uses a comma as the decimal separator; XmlLoader reads them the same way.
                Plataforma.SetAttribute("position.x", position.x.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("position.y", position.y.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("position.z", position.z.ToString(CultureInfo.InvariantCulture));

                Plataforma.SetAttribute("rotation.x", rotation.x.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("rotation.y", rotation.y.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("rotation.z", rotation.z.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("rotation.w", rotation.w.ToString(CultureInfo.InvariantCulture));

                Plataforma.SetAttribute("scale.x", scale.x.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("scale.y", scale.y.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("scale.z", scale.z.ToString(CultureInfo.InvariantCulture));

                // The color is written as whatever text GetCurrentColorString returns, with no
                // formatting or check here.
                Plataforma.SetAttribute("currentColor", color);

                if (p.name == "Plataform")
                {
                    // Only plain platforms get this attribute, because the two name checks exclude
                    // each other.
                    Plataforma.SetAttribute("plataformForTutorial", p.GetComponent<Plataform>().plataformForTutorial.ToString());
                }

                if (p.name == "MoviblePlataform")
                {
                    // A moving platform must carry MoveObject, or this lookup returns null and the
                    // export throws; the end point and speed are copied exactly as that component
                    // holds them.
                    Vector3 endPosition = p.GetComponent<MoveObject>().endPosition;
                    float velocity = p.GetComponent<MoveObject>().velocity;
                    Plataforma.SetAttribute("endPosition.x", endPosition.x.ToString(CultureInfo.InvariantCulture));
                    Plataforma.SetAttribute("endPosition.y", endPosition.y.ToString(CultureInfo.InvariantCulture));
                    Plataforma.SetAttribute("endPosition.z", endPosition.z.ToString(CultureInfo.InvariantCulture));
                    Plataforma.SetAttribute("velocity", velocity.ToString(CultureInfo.InvariantCulture));
                    // An empty pointLists array writes no pointList attributes, while a null one
                    // makes the foreach throw.
                    Vector3[] pointList = p.GetComponent<MoveObject>().pointLists;
                    int point = 0;
                    foreach (Vector3 v in pointList)
                    {
                        // Each point becomes one attribute holding the whole text from
                        // Vector3.ToString, not separate x, y and z values; the index starts at 0,
                        // so three points give pointList0, pointList1 and pointList2.
                        Plataforma.SetAttribute("pointList" + point.ToString(), v.ToString());
                        point++;
                    }
                }
                // The element is appended after all its attributes are set, and attributes appear
                // in the file in the order of the SetAttribute calls.
                root.AppendChild(Plataforma);

            }
            else if (p.name == "FlipSpikePlataform")
            {
                // Flip-spike platforms use their own element name and carry no color attribute.
                XmlElement Plataforma = xmlDoc.CreateElement("FlipSpikePlataform");
                Vector3 position = p.transform.position;
                Quaternion rotation = p.transform.rotation;
                Vector3 scale = p.transform.localScale;
                
                Plataforma.SetAttribute("position.x", position.x.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("position.y", position.y.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("position.z", position.z.ToString(CultureInfo.InvariantCulture));

                Plataforma.SetAttribute("rotation.x", rotation.x.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("rotation.y", rotation.y.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("rotation.z", rotation.z.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("rotation.w", rotation.w.ToString(CultureInfo.InvariantCulture));

                Plataforma.SetAttribute("scale.x", scale.x.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("scale.y", scale.y.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("scale.z", scale.z.ToString(CultureInfo.InvariantCulture));

                // GetComponentInChildren searches the object itself and its children, so
                // FlipSpikeScriptAux may sit on either; both values come from the same component,
                // which is looked up twice.
                string sideSpikeStart = p.GetComponentInChildren<FlipSpikeScriptAux>().sideSpikeStart.ToString(CultureInfo.InvariantCulture);
                string sideSpike = p.GetComponentInChildren<FlipSpikeScriptAux>().sideSpike.ToString(CultureInfo.InvariantCulture);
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

                Plataforma.SetAttribute("position.x", position.x.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("position.y", position.y.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("position.z", position.z.ToString(CultureInfo.InvariantCulture));

                Plataforma.SetAttribute("rotation.x", rotation.x.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("rotation.y", rotation.y.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("rotation.z", rotation.z.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("rotation.w", rotation.w.ToString(CultureInfo.InvariantCulture));

                Plataforma.SetAttribute("scale.x", scale.x.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("scale.y", scale.y.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("scale.z", scale.z.ToString(CultureInfo.InvariantCulture));

                // Only the spike speed is stored beyond the transform; a SpikeScript missing from
                // the object and all its children makes this line throw.
                string vel = p.GetComponentInChildren<SpikeScript>().vel.ToString(CultureInfo.InvariantCulture);
                Plataforma.SetAttribute("vel", vel);

                root.AppendChild(Plataforma);


            }
            else if (p.name == "SlidePlataform")
            {
                // Slide platforms pair the shared transform with a color and an end point taken
                // from a child object.
                XmlElement Plataforma = xmlDoc.CreateElement("SlidePlataform");
                Vector3 position = p.transform.position;
                Quaternion rotation = p.transform.rotation;
                Vector3 scale = p.transform.localScale;
                Plataforma.SetAttribute("position.x", position.x.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("position.y", position.y.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("position.z", position.z.ToString(CultureInfo.InvariantCulture));

                Plataforma.SetAttribute("rotation.x", rotation.x.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("rotation.y", rotation.y.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("rotation.z", rotation.z.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("rotation.w", rotation.w.ToString(CultureInfo.InvariantCulture));

                Plataforma.SetAttribute("scale.x", scale.x.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("scale.y", scale.y.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("scale.z", scale.z.ToString(CultureInfo.InvariantCulture));

                // As with plain platforms, slide platforms must carry a Plataform component to
                // supply their color.
                string color = p.GetComponent<Plataform>().GetCurrentColorString();
                Plataforma.SetAttribute("currentColor", color);

                // The end point is the world position of a direct child named End; if that child
                // does not exist, FindChild returns null and reading position throws.
                Vector3 endPosition = p.transform.FindChild("End").position;

                Plataforma.SetAttribute("endPosition.x", endPosition.x.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("endPosition.y", endPosition.y.ToString(CultureInfo.InvariantCulture));
                Plataforma.SetAttribute("endPosition.z", endPosition.z.ToString(CultureInfo.InvariantCulture));

                root.AppendChild(Plataforma);
            }
        }

        // Every active Enemy-tagged object is exported the same way, with no name check, and each
        // must carry an Enemies component.
        GameObject[] Enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject enemy in Enemies)
        {
            Vector3 position = enemy.transform.position;
            Quaternion rotation = enemy.transform.rotation;
            Vector3 scale = enemy.transform.localScale;

            XmlElement e = xmlDoc.CreateElement("Enemy");
            e.SetAttribute("position.x", position.x.ToString(CultureInfo.InvariantCulture));
            e.SetAttribute("position.y", position.y.ToString(CultureInfo.InvariantCulture));
            e.SetAttribute("position.z", position.z.ToString(CultureInfo.InvariantCulture));

            e.SetAttribute("rotation.x", rotation.x.ToString(CultureInfo.InvariantCulture));
            e.SetAttribute("rotation.y", rotation.y.ToString(CultureInfo.InvariantCulture));
            e.SetAttribute("rotation.z", rotation.z.ToString(CultureInfo.InvariantCulture));
            e.SetAttribute("rotation.w", rotation.w.ToString(CultureInfo.InvariantCulture));

            e.SetAttribute("scale.x", scale.x.ToString(CultureInfo.InvariantCulture));
            e.SetAttribute("scale.y", scale.y.ToString(CultureInfo.InvariantCulture));
            e.SetAttribute("scale.z", scale.z.ToString(CultureInfo.InvariantCulture));

            // Both values are read from the Enemies component and written in the invariant
            // culture; a missing component throws here.
            e.SetAttribute("gravityDirection", enemy.GetComponent<Enemies>().gravityDirection.ToString(CultureInfo.InvariantCulture));
            e.SetAttribute("direction", enemy.GetComponent<Enemies>().direction.ToString(CultureInfo.InvariantCulture));

            root.AppendChild(e);
        }

        // Keys are exported whether or not they move; only the movement fields below depend on the
        // object.
        GameObject[] Keys = GameObject.FindGameObjectsWithTag("Key");
        foreach (GameObject Key in Keys)
        {
            Vector3 position = Key.transform.position;
            Quaternion rotation = Key.transform.rotation;
            Vector3 scale = Key.transform.localScale;

            XmlElement key = xmlDoc.CreateElement("Key");
            key.SetAttribute("position.x", position.x.ToString(CultureInfo.InvariantCulture));
            key.SetAttribute("position.y", position.y.ToString(CultureInfo.InvariantCulture));
            key.SetAttribute("position.z", position.z.ToString(CultureInfo.InvariantCulture));

            key.SetAttribute("rotation.x", rotation.x.ToString(CultureInfo.InvariantCulture));
            key.SetAttribute("rotation.y", rotation.y.ToString(CultureInfo.InvariantCulture));
            key.SetAttribute("rotation.z", rotation.z.ToString(CultureInfo.InvariantCulture));
            key.SetAttribute("rotation.w", rotation.w.ToString(CultureInfo.InvariantCulture));

            key.SetAttribute("scale.x", scale.x.ToString(CultureInfo.InvariantCulture));
            key.SetAttribute("scale.y", scale.y.ToString(CultureInfo.InvariantCulture));
            key.SetAttribute("scale.z", scale.z.ToString(CultureInfo.InvariantCulture));

            // Movement is optional for keys. A key without MoveObject gets no endPosition,
            // velocity or pointList attributes at all, so anything reading the file has to treat
            // them as absent rather than as zero.
            MoveObject move = Key.GetComponent<MoveObject>();
            if (move != null)
            {
                Vector3 endPosition = move.endPosition;
                float velocity = move.velocity;
                key.SetAttribute("endPosition.x", endPosition.x.ToString(CultureInfo.InvariantCulture));
                key.SetAttribute("endPosition.y", endPosition.y.ToString(CultureInfo.InvariantCulture));
                key.SetAttribute("endPosition.z", endPosition.z.ToString(CultureInfo.InvariantCulture));
                key.SetAttribute("velocity", velocity.ToString(CultureInfo.InvariantCulture));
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

            // Both ends are direct children read in local space, relative to the teleporter, while
            // the teleporter's own position is in world space. A teleporter at (5, 0, 0) with no
            // rotation or scale, whose end A sits at world (7, 1, 0), stores positionA as (2, 1,
            // 0). A missing child makes Find return null and this line throw.
            Vector3 positionA = Teleporter.transform.Find("PositionA").localPosition;
            Vector3 positionB = Teleporter.transform.Find("PositionB").localPosition;

            XmlElement teleporter = xmlDoc.CreateElement("Teleporter");
            teleporter.SetAttribute("position.x", position.x.ToString(CultureInfo.InvariantCulture));
            teleporter.SetAttribute("position.y", position.y.ToString(CultureInfo.InvariantCulture));
            teleporter.SetAttribute("position.z", position.z.ToString(CultureInfo.InvariantCulture));

            teleporter.SetAttribute("positionA.x", positionA.x.ToString(CultureInfo.InvariantCulture));
            teleporter.SetAttribute("positionA.y", positionA.y.ToString(CultureInfo.InvariantCulture));
            teleporter.SetAttribute("positionA.z", positionA.z.ToString(CultureInfo.InvariantCulture));

            teleporter.SetAttribute("positionB.x", positionB.x.ToString(CultureInfo.InvariantCulture));
            teleporter.SetAttribute("positionB.y", positionB.y.ToString(CultureInfo.InvariantCulture));
            teleporter.SetAttribute("positionB.z", positionB.z.ToString(CultureInfo.InvariantCulture));

            teleporter.SetAttribute("rotation.x", rotation.x.ToString(CultureInfo.InvariantCulture));
            teleporter.SetAttribute("rotation.y", rotation.y.ToString(CultureInfo.InvariantCulture));
            teleporter.SetAttribute("rotation.z", rotation.z.ToString(CultureInfo.InvariantCulture));
            teleporter.SetAttribute("rotation.w", rotation.w.ToString(CultureInfo.InvariantCulture));

            teleporter.SetAttribute("scale.x", scale.x.ToString(CultureInfo.InvariantCulture));
            teleporter.SetAttribute("scale.y", scale.y.ToString(CultureInfo.InvariantCulture));
            teleporter.SetAttribute("scale.z", scale.z.ToString(CultureInfo.InvariantCulture));

            // Each end has its own optional MoveObject, and end A's movement attributes carry the
            // A suffix so they stay apart from end B's.
            MoveObject moveA = Teleporter.transform.Find("PositionA").GetComponent<MoveObject>();
            if (moveA != null)
            {
                Vector3 endPositionA = moveA.endPosition;
                float velocityA = moveA.velocity;
                teleporter.SetAttribute("endPositionA.x", endPositionA.x.ToString(CultureInfo.InvariantCulture));
                teleporter.SetAttribute("endPositionA.y", endPositionA.y.ToString(CultureInfo.InvariantCulture));
                teleporter.SetAttribute("endPositionA.z", endPositionA.z.ToString(CultureInfo.InvariantCulture));
                teleporter.SetAttribute("velocityA", velocityA.ToString(CultureInfo.InvariantCulture));
                Vector3[] pointList = moveA.pointLists;
                int point = 0;
                foreach (Vector3 v in pointList)
                {
                    // End A's path points are pointListN and end B's pointListBN, so both ends keep
                    // their own paths.
                    teleporter.SetAttribute("pointList" + point.ToString(), v.ToString());
                    point++;
                }
            }
            // The element is attached here before end B's movement and both colors are added;
            // attributes set after this still reach the saved file, because they go onto the same
            // node that is already in the tree.
            root.AppendChild(teleporter);

            // End B is found again through Find, and its end point and speed carry the B suffix.
            MoveObject moveB = Teleporter.transform.Find("PositionB").GetComponent<MoveObject>();
            if (moveB != null)
            {
                Vector3 endPositionB = moveB.endPosition;
                float velocityB = moveB.velocity;
                teleporter.SetAttribute("endPositionB.x", endPositionB.x.ToString(CultureInfo.InvariantCulture));
                teleporter.SetAttribute("endPositionB.y", endPositionB.y.ToString(CultureInfo.InvariantCulture));
                teleporter.SetAttribute("endPositionB.z", endPositionB.z.ToString(CultureInfo.InvariantCulture));
                teleporter.SetAttribute("velocityB", velocityB.ToString(CultureInfo.InvariantCulture));

                Vector3[] pointList = moveB.pointLists;
                int point = 0;
                foreach (Vector3 v in pointList)
                {
                    teleporter.SetAttribute("pointListB" + point.ToString(), v.ToString());
                    point++;
                }
            }

            // The color comes from the first SpriteRenderer on the PositionA object or its
            // children. Each channel is a float, usually from 0 to 1, so opaque white writes 1, 1,
            // 1 and 1.
            Color colorA = Teleporter.transform.Find("PositionA").GetComponentInChildren<SpriteRenderer>().color;
            teleporter.SetAttribute("colorA.R", colorA.r.ToString(CultureInfo.InvariantCulture));
            teleporter.SetAttribute("colorA.G", colorA.g.ToString(CultureInfo.InvariantCulture));
            teleporter.SetAttribute("colorA.B", colorA.b.ToString(CultureInfo.InvariantCulture));
            teleporter.SetAttribute("colorA.A", colorA.a.ToString(CultureInfo.InvariantCulture));


            Color colorB = Teleporter.transform.Find("PositionB").GetComponentInChildren<SpriteRenderer>().color;
            teleporter.SetAttribute("colorB.R", colorB.r.ToString(CultureInfo.InvariantCulture));
            teleporter.SetAttribute("colorB.G", colorB.g.ToString(CultureInfo.InvariantCulture));
            teleporter.SetAttribute("colorB.B", colorB.b.ToString(CultureInfo.InvariantCulture));
            teleporter.SetAttribute("colorB.A", colorB.a.ToString(CultureInfo.InvariantCulture));

            // AppendChild on a node that already has this parent moves it to the end instead of
            // adding a copy, so each teleporter still appears once, after any earlier teleporters.
            root.AppendChild(teleporter);
        }

        // Doors store only their transform, with no component data.
        GameObject[] Doors = GameObject.FindGameObjectsWithTag("Door");
        foreach (GameObject Door in Doors)
        {
            Vector3 position = Door.transform.position;
            Quaternion rotation = Door.transform.rotation;
            Vector3 scale = Door.transform.localScale;

            XmlElement door = xmlDoc.CreateElement("Door");
            door.SetAttribute("position.x", position.x.ToString(CultureInfo.InvariantCulture));
            door.SetAttribute("position.y", position.y.ToString(CultureInfo.InvariantCulture));
            door.SetAttribute("position.z", position.z.ToString(CultureInfo.InvariantCulture));

            door.SetAttribute("rotation.x", rotation.x.ToString(CultureInfo.InvariantCulture));
            door.SetAttribute("rotation.y", rotation.y.ToString(CultureInfo.InvariantCulture));
            door.SetAttribute("rotation.z", rotation.z.ToString(CultureInfo.InvariantCulture));
            door.SetAttribute("rotation.w", rotation.w.ToString(CultureInfo.InvariantCulture));

            door.SetAttribute("scale.x", scale.x.ToString(CultureInfo.InvariantCulture));
            door.SetAttribute("scale.y", scale.y.ToString(CultureInfo.InvariantCulture));
            door.SetAttribute("scale.z", scale.z.ToString(CultureInfo.InvariantCulture));

            root.AppendChild(door);
        }

        // Objects tagged Disco are written as Disc elements, and each must carry a Disc component
        // to supply the timmer value.
        GameObject[] Discs = GameObject.FindGameObjectsWithTag("Disco");
        foreach (GameObject Disc in Discs)
        {
            Vector3 position = Disc.transform.position;
            Quaternion rotation = Disc.transform.rotation;
            Vector3 scale = Disc.transform.localScale;

            XmlElement disc = xmlDoc.CreateElement("Disc");
            disc.SetAttribute("position.x", position.x.ToString(CultureInfo.InvariantCulture));
            disc.SetAttribute("position.y", position.y.ToString(CultureInfo.InvariantCulture));
            disc.SetAttribute("position.z", position.z.ToString(CultureInfo.InvariantCulture));

            disc.SetAttribute("rotation.x", rotation.x.ToString(CultureInfo.InvariantCulture));
            disc.SetAttribute("rotation.y", rotation.y.ToString(CultureInfo.InvariantCulture));
            disc.SetAttribute("rotation.z", rotation.z.ToString(CultureInfo.InvariantCulture));
            disc.SetAttribute("rotation.w", rotation.w.ToString(CultureInfo.InvariantCulture));

            disc.SetAttribute("scale.x", scale.x.ToString(CultureInfo.InvariantCulture));
            disc.SetAttribute("scale.y", scale.y.ToString(CultureInfo.InvariantCulture));
            disc.SetAttribute("scale.z", scale.z.ToString(CultureInfo.InvariantCulture));

            disc.SetAttribute("timmer", Disc.GetComponent<Disc>().timmer.ToString(CultureInfo.InvariantCulture));

            // As with keys, discs without MoveObject are written without any movement attributes.
            MoveObject move = Disc.GetComponent<MoveObject>();
            if (move != null)
            {
                Vector3 endPosition = move.endPosition;
                float velocity = move.velocity;


                disc.SetAttribute("endPosition.x", endPosition.x.ToString(CultureInfo.InvariantCulture));
                disc.SetAttribute("endPosition.y", endPosition.y.ToString(CultureInfo.InvariantCulture));
                disc.SetAttribute("endPosition.z", endPosition.z.ToString(CultureInfo.InvariantCulture));
                disc.SetAttribute("rotation.w", rotation.w.ToString(CultureInfo.InvariantCulture));
                disc.SetAttribute("velocity", velocity.ToString(CultureInfo.InvariantCulture));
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
        // Objects tagged Girl are written as Goal elements, and their flag is read from a Goal
        // component.
        GameObject[] Girls = GameObject.FindGameObjectsWithTag("Girl");
        foreach (GameObject Girl in Girls)
        {
            Vector3 position = Girl.transform.position;
            Quaternion rotation = Girl.transform.rotation;
            Vector3 scale = Girl.transform.localScale;

            XmlElement girl = xmlDoc.CreateElement("Goal");
            girl.SetAttribute("position.x", position.x.ToString(CultureInfo.InvariantCulture));
            girl.SetAttribute("position.y", position.y.ToString(CultureInfo.InvariantCulture));
            girl.SetAttribute("position.z", position.z.ToString(CultureInfo.InvariantCulture));

            girl.SetAttribute("rotation.x", rotation.x.ToString(CultureInfo.InvariantCulture));
            girl.SetAttribute("rotation.y", rotation.y.ToString(CultureInfo.InvariantCulture));
            girl.SetAttribute("rotation.z", rotation.z.ToString(CultureInfo.InvariantCulture));
            girl.SetAttribute("rotation.w", rotation.w.ToString(CultureInfo.InvariantCulture));

            girl.SetAttribute("scale.x", scale.x.ToString(CultureInfo.InvariantCulture));
            girl.SetAttribute("scale.y", scale.y.ToString(CultureInfo.InvariantCulture));
            girl.SetAttribute("scale.z", scale.z.ToString(CultureInfo.InvariantCulture));

            // This value is written with plain ToString, not with the invariant culture used for
            // the numbers.
            girl.SetAttribute("invertedGravity", Girl.GetComponent<Goal>().invertedGravity.ToString());

            root.AppendChild(girl);
        }
        // Unlike the tagged groups, the player is found by the exact name Player, and only one
        // match is written. If no active object has that name, Find returns null and the next line
        // throws, so a scene without a player produces no file.
        GameObject player = GameObject.Find("Player");
        Vector3 positionPlayer = player.transform.position;
        Quaternion rotationPlayer = player.transform.rotation;
        Vector3 scalePlayer = player.transform.localScale;
        XmlElement p_player = xmlDoc.CreateElement("Player");
        p_player.SetAttribute("position.x", positionPlayer.x.ToString(CultureInfo.InvariantCulture));
        p_player.SetAttribute("position.y", positionPlayer.y.ToString(CultureInfo.InvariantCulture));
        p_player.SetAttribute("position.z", positionPlayer.z.ToString(CultureInfo.InvariantCulture));

        p_player.SetAttribute("rotation.x", rotationPlayer.x.ToString(CultureInfo.InvariantCulture));
        p_player.SetAttribute("rotation.y", rotationPlayer.y.ToString(CultureInfo.InvariantCulture));
        p_player.SetAttribute("rotation.z", rotationPlayer.z.ToString(CultureInfo.InvariantCulture));
        p_player.SetAttribute("rotation.w", rotationPlayer.w.ToString(CultureInfo.InvariantCulture));

        p_player.SetAttribute("scale.x", scalePlayer.x.ToString(CultureInfo.InvariantCulture));
        p_player.SetAttribute("scale.y", scalePlayer.y.ToString(CultureInfo.InvariantCulture));
        p_player.SetAttribute("scale.z", scalePlayer.z.ToString(CultureInfo.InvariantCulture));

        // Facing and gravity come from the Character component and are formatted the same way as
        // the enemy values.
        p_player.SetAttribute("gravityDirection", player.GetComponent<Character>().gravityDirection.ToString(CultureInfo.InvariantCulture));
        p_player.SetAttribute("direction", player.GetComponent<Character>().direction.ToString(CultureInfo.InvariantCulture));

        root.AppendChild(p_player);


        // Records how far platform unlocking has reached, taken from static LevelManager state
        // rather than from any scene object.
        XmlElement lManager = xmlDoc.CreateElement("LevelManager");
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
            // Every value other than Blue and BlueAndRed ends up here, so any further
            // PlatformsUnloqued value would also be saved as BlueRedAndYellow.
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
            // The object name is stored because it is the only attribute that tells one tutorial
            // object from another.
            tutorial.SetAttribute("name", tuto.name);
            tutorial.SetAttribute("position.x", position.x.ToString(CultureInfo.InvariantCulture));
            tutorial.SetAttribute("position.y", position.y.ToString(CultureInfo.InvariantCulture));
            tutorial.SetAttribute("position.z", position.z.ToString(CultureInfo.InvariantCulture));

            tutorial.SetAttribute("rotation.x", rotation.x.ToString(CultureInfo.InvariantCulture));
            tutorial.SetAttribute("rotation.y", rotation.y.ToString(CultureInfo.InvariantCulture));
            tutorial.SetAttribute("rotation.z", rotation.z.ToString(CultureInfo.InvariantCulture));
            tutorial.SetAttribute("rotation.w", rotation.w.ToString(CultureInfo.InvariantCulture));

            tutorial.SetAttribute("scale.x", scale.x.ToString(CultureInfo.InvariantCulture));
            tutorial.SetAttribute("scale.y", scale.y.ToString(CultureInfo.InvariantCulture));
            tutorial.SetAttribute("scale.z", scale.z.ToString(CultureInfo.InvariantCulture));

            // Only an object named exactly Hand_Tutorial gets a tap count, read from its
            // TutorialHand component.
            if (tuto.name == "Hand_Tutorial")
            {
                tutorial.SetAttribute("hand_taps", tuto.GetComponent<TutorialHand>().taps.ToString(CultureInfo.InvariantCulture));
            }

            root.AppendChild(tutorial);
        }

        // Scene limits
        GameObject[] SceneLimits = GameObject.FindGameObjectsWithTag("SceneLimit");
        // Scene limits store only their transform.
        foreach (GameObject limit in SceneLimits)
        {
            Vector3 position = limit.transform.position;
            Quaternion rotation = limit.transform.rotation;
            Vector3 scale = limit.transform.localScale;

            XmlElement sceneLimit = xmlDoc.CreateElement("SceneLimit");
            sceneLimit.SetAttribute("position.x", position.x.ToString(CultureInfo.InvariantCulture));
            sceneLimit.SetAttribute("position.y", position.y.ToString(CultureInfo.InvariantCulture));
            sceneLimit.SetAttribute("position.z", position.z.ToString(CultureInfo.InvariantCulture));

            sceneLimit.SetAttribute("rotation.x", rotation.x.ToString(CultureInfo.InvariantCulture));
            sceneLimit.SetAttribute("rotation.y", rotation.y.ToString(CultureInfo.InvariantCulture));
            sceneLimit.SetAttribute("rotation.z", rotation.z.ToString(CultureInfo.InvariantCulture));
            sceneLimit.SetAttribute("rotation.w", rotation.w.ToString(CultureInfo.InvariantCulture));

            sceneLimit.SetAttribute("scale.x", scale.x.ToString(CultureInfo.InvariantCulture));
            sceneLimit.SetAttribute("scale.y", scale.y.ToString(CultureInfo.InvariantCulture));
            sceneLimit.SetAttribute("scale.z", scale.z.ToString(CultureInfo.InvariantCulture));

            root.AppendChild(sceneLimit);
        }

        // Background
        XmlElement bgLevel = xmlDoc.CreateElement("Background");
        // Checks BackGround1 through BackGround6 in order and records only the first active one,
        // so a scene holding both BackGround2 and BackGround5 saves 2. If none is found, the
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
        // If no active object is named Main Camera, GameObject.Find returns null and this line
        // throws.
        Vector3 cameraPs = mainCamera.transform.position;
        Quaternion cameraRot = mainCamera.transform.rotation;
        Vector3 cameraScale = mainCamera.transform.localScale;
        // orthographicSize is read and saved as oSize whether or not the camera is set to
        // orthographic mode.
        float cameraOrthoSize = mainCamera.GetComponent<Camera>().orthographicSize;

        camera.SetAttribute("position.x", cameraPs.x.ToString(CultureInfo.InvariantCulture));
        camera.SetAttribute("position.y", cameraPs.y.ToString(CultureInfo.InvariantCulture));
        camera.SetAttribute("position.z", cameraPs.z.ToString(CultureInfo.InvariantCulture));

        camera.SetAttribute("rotation.x", cameraRot.x.ToString(CultureInfo.InvariantCulture));
        camera.SetAttribute("rotation.y", cameraRot.y.ToString(CultureInfo.InvariantCulture));
        camera.SetAttribute("rotation.z", cameraRot.z.ToString(CultureInfo.InvariantCulture));
        camera.SetAttribute("rotation.w", cameraRot.w.ToString(CultureInfo.InvariantCulture));

        camera.SetAttribute("scale.x", cameraScale.x.ToString(CultureInfo.InvariantCulture));
        camera.SetAttribute("scale.y", cameraScale.y.ToString(CultureInfo.InvariantCulture));
        camera.SetAttribute("scale.z", cameraScale.z.ToString(CultureInfo.InvariantCulture));

        camera.SetAttribute("oSize", cameraOrthoSize.ToString(CultureInfo.InvariantCulture));

        // The follow limits are written only when the camera has CameraFollow, and the component
        // is looked up again for each attribute.
        if (mainCamera.GetComponent<CameraFollow>() != null) {
            camera.SetAttribute("CameraFollow.topLimit", mainCamera.GetComponent<CameraFollow>().topLimit.ToString(CultureInfo.InvariantCulture));
            camera.SetAttribute("CameraFollow.bottomLimit", mainCamera.GetComponent<CameraFollow>().bottomLimit.ToString(CultureInfo.InvariantCulture));
            camera.SetAttribute("CameraFollow.leftLimit", mainCamera.GetComponent<CameraFollow>().leftLimit.ToString(CultureInfo.InvariantCulture));
            camera.SetAttribute("CameraFollow.rightLimit", mainCamera.GetComponent<CameraFollow>().rightLimit.ToString(CultureInfo.InvariantCulture));
            // followY is written with plain ToString, unlike the limits, which use the invariant
            // culture.
            camera.SetAttribute("CameraFollow.followY", mainCamera.GetComponent<CameraFollow>().followY.ToString());
        }

        root.AppendChild(camera);
        
        // Saving is the last step. XmlDocument.Save replaces any existing file at this path and
        // throws if the folder does not exist.
        xmlDoc.Save(filePath + ".xml");
    }
}

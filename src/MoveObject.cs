/*
 * Moves this object at velocity units per second. With pointLists empty, it ping-pongs between its
 * start position and endPosition. Otherwise it walks the waypoints, wrapping to the first when
 * loop is set and reversing at the ends when it is not. Start records the start and first target.
 * Update switches target on arrival. resetPosition returns to the recorded start, which is
 * pointLists[0] in waypoint mode.
 */
using UnityEngine;


/// <summary>
/// Static Object path drawer using points from an array.
/// </summary>
public class MoveObject : MonoBehaviour
{
		Vector3 startPosition;
		public Vector3[] pointLists;
		public Material renderMaterial;

		LineRenderer linepath;

		int from;
		int to;
		public float velocity ;

		public Vector3 endPosition= new Vector3 (0, 0, 0);
		Vector3 direction;
		Vector3 targetPosition;
		Vector3 position;
		public bool loop = true;

		private bool _drawLine;
		private int dir = 1;

		private Vector3 prevPosition = new Vector3 (0, 0, 0);

		// Use this for initialization
		void Start ()
		{
			if (this.gameObject.name == "MoviblePlataform") {
				_drawLine = false;
			}

			from = 0;
			if (pointLists != null && pointLists.Length > 0) {
				if (pointLists.Length > 1) {
					to = 1;
					prevPosition = pointLists [from];
					startPosition = pointLists [from];
					targetPosition = pointLists [to];
				
					if (_drawLine) {
						for (int i=0; i< pointLists.Length; i++) {
							if (i + 1 < pointLists.Length) {
								DrawDottedLine (pointLists [i], pointLists [i + 1], new Color (50, 50, 50), 5);
							}
						}
						//Rajar un circulo mas final;
						if (loop) {
							DrawDottedLine (pointLists [0], pointLists [pointLists.Length - 1], new Color (50, 50, 50), 5);
						}
					}
				}

			} else {
				prevPosition = this.gameObject.transform.position;
				startPosition = transform.position;
				this.targetPosition = endPosition;
				if (_drawLine) {
					DrawDottedLine (startPosition, endPosition, new Color (50, 50, 50), 5);
				}
			}
		}
		
		// Update is called once per frame
		void Update ()
		{
			if (pointLists == null || pointLists.Length == 0) {
				// MoveTowards returns the target itself once within one step, so these checks fire
				// on the arrival frame and swap the target.
				if (transform.position == endPosition) {
					targetPosition = startPosition;
				} else if (transform.position == startPosition) {
					targetPosition = endPosition;
				}
				transform.position = Vector3.MoveTowards (transform.position, targetPosition, Time.deltaTime * velocity);
				position = this.gameObject.transform.position;
				prevPosition = position;
			} else {

				if (transform.position == targetPosition) {
					// With 4 points and loop false, to runs 1, 2, 3, then dir flips and it runs 2,
					// 1, 0, then 1 again; with loop true it goes from 3 back to 0.
					if (((pointLists.Length - 1) > to && dir == 1) || (0 < to && dir == -1)) {
						to = to + dir;
					} else if (loop) {
						to = 0;
					} else {
						dir = -1 * dir;
						to = to + dir;
					}
					from = from + 1;
					targetPosition = pointLists [to];
				}
				// Waypoint movement waits until the level has run GameManager.waitTime seconds;
				// the two-point mode does not wait.
				if (Time.timeSinceLevelLoad >= GameManager.waitTime) {
					transform.position = Vector3.MoveTowards (transform.position, targetPosition, Time.deltaTime * velocity);
				}
					position = this.gameObject.transform.position;
					prevPosition = position;
			}
		}

		public void resetPosition()
		{
			transform.position = startPosition;
		}
		
		public void DrawDottedLine (Vector3 from, Vector3 to, Color color, int numOfLines)
		{
			// Splits the segment into 2n-1 equal pieces and draws the even ones as dashes, e.g. 5
			// lines gives 9 pieces. Each dash is a new GameObject shifted 4 units along +z.
			int numSegments = numOfLines * 2 - 1;
			for (int i = 0; i < numSegments; i++) {
				if (i % 2 != 0) {
					continue;
				}
				var start = Vector3.Lerp (from, to, (float)i / (float)numSegments);
				var end = Vector3.Lerp (from, to, (float)(i + 1) / (float)numSegments);
				
				var tmpLine = new GameObject ();
				var lr = tmpLine.AddComponent<LineRenderer> ();
				lr.material = renderMaterial;
				lr.SetPosition (0, start - new Vector3 (0, 0, -4));
				lr.SetPosition (1, end - new Vector3 (0, 0, -4));
				lr.name = "LinePoint";
				
					lr.SetWidth (0.2f, 0.2f);
			}
		}

}

/*
 * Pooled effect flying from a start point to a character's middle point along a Bézier curve,
 * following the character each frame, then showing hit particles and returning to its pool. init
 * must run before each use; a dead or missing character ends it at once.
 */
using UnityEngine;

public class GemToCharObject : MonoBehaviour {

	public ComponentPool<GemToCharObject> targetPool;

	public BattleUnitController character { get; set; }
	public Vector3 originPosition{ get; set; }

	public bool isFever = false;
	public float flyingTime;
	private float curTime;

	public GameObject GemHit;
	private GameObject particles;
	private ParticleSystem GemParticle;
	private ParticleSystem.ShapeModule GemShapeModule;

	private float randomRange = 1;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (character != null) 
		{
			if (!character.IsDead) {
				curTime += Time.deltaTime;
				if (isFever) {
					// In fever mode the shape radius grows 1200 per second during the first 18% of
					// the flight while the object holds still, then shrinks 400 per second until
					// it is no longer above 10.
					if (curTime < flyingTime * 0.18f) {
						GemShapeModule.radius += Time.deltaTime * 1200;
						return;
					} else {
						if (GemShapeModule.radius > 10) {
							GemShapeModule.radius -= Time.deltaTime * 400;
						}
					}
				}

				Vector3 posTarget = Camera.main.WorldToScreenPoint (character.m_middlePoint.transform.position);
				OSkillBezierData bezierData = null;

				// Inner control points are the endpoints scaled by randomRange about the
				// coordinate origin; at 0.5 they sit halfway toward it.
				bezierData = new OSkillBezierData (originPosition, originPosition * randomRange, posTarget * randomRange, posTarget);

				float percentTime = Mathf.Clamp01 (curTime / flyingTime);
				Vector3 posCurrent = bezierData.GetPointAtTime (percentTime);

				this.transform.position = posCurrent;
			}
			else {
				destroyGameObject ();
				return;
			}
		}
		else {
			destroyGameObject ();
			return;
		}

		if (curTime >= flyingTime) {

			particles.transform.position = this.transform.position;
			particles.SetActive (true);

			// Particles stay until 1.8 times the flight time: a 1 s flight returns to the pool at
			// 1.8 s.
			if (curTime < flyingTime * 1.8f) {
				return;
			}
			destroyGameObject ();
		}

	}


	/// <summary>
	/// The hit particle object is created once and reused, parented to this object's parent.
	/// </summary>
	public void init()
	{
		if (particles == null) {
			particles = GameObject.Instantiate (GemHit);
			GameObject grandParent = transform.parent.gameObject;
			particles.transform.SetParent (grandParent.transform);   
		}


		randomRange = Random.Range (0.2f, 1.6f);

		GemShapeModule = gameObject.GetComponent<ParticleSystem> ().shape; 
		GemShapeModule.radius = 8;

		gameObject.SetActive (true);
		particles.SetActive (false);
		curTime = 0;

	}

	public void destroyGameObject()
	{
		particles.SetActive (false);
		gameObject.SetActive (false);
		if (targetPool != null) {
			targetPool.destroyOneComponent (this);
		}
	}
}

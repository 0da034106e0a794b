#region

using UnityEngine;

#endregion

/// <summary>
/// Barrel that blows up on its first hit from the truck or death layer. It briefly inflates its
/// SphereCollider to shove nearby bodies, hides its mesh, plays a child emitter, and Reset makes it
/// usable again.
/// </summary>
public class ExplodeOnCollision : MonoBehaviour {
	private SphereCollider mExplosionForceCollider;
	private bool mIsExploding;
	private float mForceInitSize;
	private float mForceEndSize;
	private GameObject mEmitterObj;
	
	private int mLateUpdateCount;
	private bool mAllowLateUpdate;
	private float mForceMultiplier = 3f;

	private void Start() {
		mExplosionForceCollider = gameObject.GetComponent<SphereCollider>();
		mForceInitSize = mExplosionForceCollider.radius;
		// With the multiplier of 3, a start radius of 0.5 grows to 1.5 during the blast.
		mForceEndSize = mForceInitSize * mForceMultiplier;

		CreateEmitter();
		// Reset must come after CreateEmitter, because it reads mEmitterObj.
		Reset();
	}

	private void OnCollisionEnter(Collision collider) {
		//we only want to check this on the first collsion (as the new rigidbodies and AABBs will also be colliding with each other) hence the bool
		if(mIsExploding) return;
		//if the truck or death collider has hit the barrel then we want to trigger it to explode
		if(collider.gameObject.layer == CONST.TRUCK_COL_LAYER || collider.gameObject.layer == CONST.DEATH_COL_LAYER) {
			// The body turns dynamic so the enlarged collider can push other bodies; Update makes
			// it kinematic again afterwards.
			GetComponent<Rigidbody>().isKinematic = false;
			mIsExploding = true;
			initExplosion();
		}
	}

	private void initExplosion() {
		//we resize the SphereCollider by scaling up its radius, as we don't want to resize the emitter
		//we want to do it for one frame only to create the explosion and then disable it to stop it from moving and bumping anything else.
		mExplosionForceCollider.radius = mForceEndSize;

		//hide the "barrel"
		gameObject.GetComponent<MeshRenderer>().enabled = false;

		//get the emitter and trigger it
		mEmitterObj.SetActive(true);
		mEmitterObj.GetComponent<DeathEmitterController>().Init();

		StartCoroutine(ClearDeathParticles(mEmitterObj.GetComponent<DeathEmitterController>().mBlastDur));
		
		mLateUpdateCount = 0;
		mAllowLateUpdate = true;
	}
	
	private void Update() {
		if(!mAllowLateUpdate) return;
		
		mLateUpdateCount++;
		// The large radius stays for two Update calls after the hit. Then the radius drops to zero
		// so the remains push nothing more.
		if(mLateUpdateCount == 2) {
			mExplosionForceCollider.radius = 0f;
			gameObject.GetComponent<Rigidbody>().isKinematic = true;
			mAllowLateUpdate = false;
		}
	}
	
	public System.Collections.IEnumerator ClearDeathParticles(float _delayTime = 0f) {
		yield return new WaitForSeconds(_delayTime);
		mEmitterObj.GetComponent<DeathEmitterController>().ClearParticles();
	}

	public void CreateEmitter() {
		//create the barrel explosion
		mEmitterObj = (GameObject)Object.Instantiate(Resources.Load("emitters/WFXM_ExplosiveSmokeGround Big Alt"));
		mEmitterObj.name = "BarrelExplosion";
		mEmitterObj.transform.localScale = Vector3.one;
		mEmitterObj.transform.parent = transform;
		mEmitterObj.transform.position = gameObject.transform.position;
	}

	public void Reset() {
		//show the "barrel"
		gameObject.GetComponent<MeshRenderer>().enabled = true;

		mIsExploding = false;
		// After an explosion the radius is zero, so it must be restored here or the barrel could
		// not be hit again.
		mExplosionForceCollider.radius = mForceInitSize;
		mEmitterObj.GetComponent<DeathEmitterController>().ClearParticles();
		mEmitterObj.SetActive(false);
	}
}

/*
 * Renders one lich beam as a LineRenderer and deals its damage. Each frame it raycasts from origin
 * toward target, both written by LicheAI, ends the line and the shared hit effect at the hit
 * point, and every 0.2 s damages and may ignite what it hit. A small state machine driven by
 * startLaser and stopLaser sets the width: Start jumps to full width, Loop holds it, and End
 * shrinks it by 0.1 per frame until zero, with the hit particles following the width.
 */
using UnityEngine;

public class LicheLaser : MonoBehaviour 
{
    /// <summary>
    /// Starts in End with zero width, so the beam is invisible until startLaser is called.
    /// </summary>
    private State LaserState = State.End;
    public float Width = 1.5f;
    private float CurrentWidth = 0.0f;
    private float CurrentStartWidth = 0.0f;
    private float LightIntensity = 1.0f;
    
    public Color StartColor;
    public Color EndColor;
    public string[] Tag;
    
    public GameObject LaserHitEffect;
    
    public Material _Material;
    public float Offset =1.0f;
    
    public float MaxLength = float.PositiveInfinity;
    
    public bool MakeParticle = false;
    public Vector3 origin;
    public Vector3 target;
    public float damage;
    public float remainingBurnTime = 7;
    public GameObject flames;

    private Light _Light;
    private LineRenderer _LineRenderer;
    private float NowLength = 0;
    private Transform previousTarget;
    private float hitTime = 0;
    public GameObject laserEffect;

    public LayerMask maski;

   

    void Awake()
    {
        if (!GetComponent<LineRenderer>())
        {
            gameObject.AddComponent<LineRenderer>();
        }
        // Overwrites the inspector value with the parent lich's laserEffect1, so every laser under
        // that lich moves and toggles that one effect.
        LaserHitEffect = GetComponentInParent<LicheAI>().laserEffect1;
        _Light = LaserHitEffect.GetComponentInChildren<Light>();
        _LineRenderer = GetComponent<LineRenderer>();
        _LineRenderer.material = _Material;
    }

    
    
    void Update() 
    {         
        // A dead owner keeps the width at zero, so no damage is dealt even though the raycast and
        // the hit timer keep running.
        if (GetComponentInParent<Enemy>().dead)
        {
            stopLaser(true);
        }
       
        RaycastHit hit;

        Vector3 dir = target - origin;
        hitTime += Time.deltaTime;
        // MaxLength defaults to infinity, so only the maski layers limit the ray.
        if (Physics.Raycast(origin,dir, out hit, MaxLength,maski))
        {
	        NowLength = hit.distance;
            _LineRenderer.SetPosition(1, hit.point);
            // Damage ticks at most once per 0.2 s and only while the beam has width; hits on any
            // object under a LicheAI are skipped, but the timer still resets.
            if (hitTime > 0.2f && CurrentWidth > 0)
            {	            

	            if (hit.transform.gameObject.GetComponentInParent<LicheAI>() == null)
	            {
		            HitEntity(hit.transform);
	            }	           
                hitTime = 0;
            }
            
                LaserHitEffect.transform.position = hit.point;
                LaserHitEffect.transform.rotation = hit.transform.rotation;         
        
        }
        else
        {
            // With no hit, the beam length is taken as MaxLength for texture tiling.
            NowLength = MaxLength;
        }

        
        switch (LaserState)
        {
            case State.Start:
                    // Start jumps straight to full width, so it enters Loop on the same frame.
                    CurrentWidth = Width;
                    CurrentStartWidth = 1.0f;
                    _LineRenderer.SetWidth(CurrentStartWidth, CurrentWidth);                                    
                ChildParticleCheck();
                if (CurrentWidth >= Width)
                {
                    LaserState = State.Loop;
                    CurrentWidth = Width;
                    _LineRenderer.SetWidth(Width, Width);
                }
                break;
            case State.End:                                  
                    // The fade is per frame, not per second: a width of 1.5 reaches zero after 15
                    // frames and the start width of 1 after 10.
                    CurrentWidth -= 0.1f;
                    CurrentStartWidth -= 0.1f;
                
                if (CurrentWidth <= 0)
                {               
                    CurrentWidth = 0;
                    ChildParticleCheck();         
                }
                
                if (CurrentStartWidth <= 0)
                {
                    CurrentStartWidth = 0;
                }
                
                _LineRenderer.SetWidth(CurrentStartWidth, CurrentWidth);
                 
                break;
        }

        // Scrolls the texture along the beam over time; the next line tiles it once per 10 units,
        // so a 25-unit beam gets 2.5 repeats.
        _LineRenderer.material.SetTextureOffset("_MainTex", new Vector2(-Time.time*30 * Offset , 0));
        _LineRenderer.GetComponent<Renderer>().materials[0].mainTextureScale = new Vector2(NowLength / 10, _LineRenderer.GetComponent<Renderer>().materials[0].mainTextureScale.y);
        
    }

    private void HitEntity(Transform hitTransform)
    {
	    Entity entity = hitTransform.GetComponent<Entity>();
	    Enemy enemy = hitTransform.GetComponent<Enemy>();
	    // Walks up the parents until an Entity is found; enemy is reread at each step, so it comes
	    // from the transform that held the Entity, or from the topmost parent if none did.
	    while (entity == null && hitTransform.parent)
	    {
		    hitTransform = hitTransform.parent;
		    entity = hitTransform.GetComponent<Entity>();
		    enemy = hitTransform.GetComponent<Enemy>();
	    }

	    // An enemy already carrying Firedamage is not re-ignited, so flames never stack; only
	    // enemies with catchesFire burn.
	    if (enemy &&!enemy.GetComponentInChildren<Firedamage>() && enemy.catchesFire)
	    {
		    GameObject flame = Instantiate(flames, enemy.transform.position, enemy.transform.rotation) as GameObject;
            flame.transform.parent = enemy.transform;
            flame.GetComponent<Firedamage>().burning = true;
            flame.GetComponent<Firedamage>().immortal = false;
            flame.GetComponent<Firedamage>().remainingBurnTime = remainingBurnTime;

            Renderer[] rends = enemy.GetComponentsInChildren<Renderer>();
            foreach (Renderer rend in rends)
            {
	            if (rend.material.HasProperty("_Color") || rend.material.HasProperty("_MainColor"))
                {
                    // Each ignition darkens every tinted renderer by a fixed amount as a scorch
                    // mark; reading rend.material gives each renderer its own material instance.
                    rend.material.color -= new Color(0.1f, 0.05f, 0.1f, 0.0f);
                }

            }
	    }

	    if (entity)
	    {
		    entity.TakeDamage(damage, 0, "liche", false);
	    }
    }
    /// <summary>
    /// heti true cuts the beam and its particles at once; false only switches to End and lets
    /// Update fade the beam out.
    /// </summary>
    public void stopLaser(bool heti){
	   

	    LaserState = State.End;    
	    if(heti){
		    CurrentWidth = 0;
		    _LineRenderer.SetWidth(CurrentWidth, CurrentWidth);
		    ChildParticleCheck();  
	        }
    }
    public void startLaser(){
	    LaserState = State.Start;
    }
    void ChildParticleCheck()
    {
	    // Keeps the hit-effect particles in step with the beam width: stopped systems play while
	    // the width is above zero, and playing ones stop once it is zero.
	    ParticleSystem[] particles = LaserHitEffect.GetComponentsInChildren<ParticleSystem>();
	    for(int i =0; i< particles.Length; i++)
	    {
		    if (CurrentWidth > 0)
		    {
			    if (particles[i].isStopped)
			    {
				    particles[i].Play();			    
			    }
		    
		    }
		    else if (particles[i].isPlaying)
		    {		    	
		    	particles[i].Stop();		    		    	
		    }
	    }
    }

    private enum State {
        Start,
        /// <summary>
        /// Loop has no case in Update, so the width stays where Start left it.
        /// </summary>
        Loop,
        End
    }
}

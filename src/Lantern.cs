/*
 * Drives a spinning lantern whose progress comes in as a fraction, split into four quarter turns.
 * SetSpinPercent plays a sound on each new quarter and fires a particle burst on the first three.
 * It also sets the Spin clip's time and replays it. Update stops the clip and turns off explosion
 * emission every frame, so the pose comes only from SetSpinPercent calls. Reset clears the
 * particles and returns to zero.
 */
using UnityEngine;

public class Lantern : MonoBehaviour
{
    public ParticleEmitter lanternEmitter = null;
    public ParticleEmitter lanternExplosion = null;
    public AudioSource lanternSound;
    public int SpinParticleCount = 10;

    private Animation anim;
    private float animSpeed;
    private float percent;

    private int _currRotIndex = 0;

    // Use this for initialization
    void Start()
    {
        anim = GetComponentInChildren<Animation>();
        animSpeed = 3.3333333f;
        // Spin runs at a fixed speed of 3.3333333.
        anim["Spin"].speed = animSpeed;
        anim["Spin"].enabled = true;
    }

    public void Reset()
    {
        if (lanternEmitter != null)
        {
            lanternEmitter.ClearParticles();
        }
        if (lanternExplosion != null)
        {
            lanternExplosion.ClearParticles();
        }
        // This sets _currRotIndex back to 0, so crossing a quarter again will fire again.
        SetSpinPercent(0);
    }

    void Update() 
    {
        anim.Stop("Spin");
        if (lanternExplosion != null)
        {
            lanternExplosion.emit = false;
        }
    }

    public void SetSpinPercent(float currentPercent)
    {
        // Fire explosion if needed
        int currRot = (int)Mathf.Floor(currentPercent * 4);
        // At 0.6, currRot is floor(2.4) = 2; when the last index was 1, the sound plays once.
        if (currRot > _currRotIndex)
        {
            lanternSound.Play();
            // Reaching 1.0 gives index 4, which plays the sound but emits no burst.
            if (currRot < 4)
            {
                Vector3 dir;
                for (int i = 0; i < SpinParticleCount; i++)
                {
                    dir = Vector3.zero;
                    dir.x = Random.Range(-8f, 8f);
                    dir.z = Random.Range(-8f, 8f);
                    dir.y = Random.Range(18f, 28f);
                    lanternEmitter.Emit(lanternExplosion.transform.position, dir, Random.Range(5f, 8f), Random.Range(0.5f, 0.75f), Color.white, Random.Range(0f, 360f), Random.Range(-90f, 90f));
                }
            }
        }
        _currRotIndex = currRot;

        // Within a quarter the progress is eased in. For 0.6: 0.6 % 0.25 = 0.1, times 4 gives 0.4,
        // squared gives 0.16, divided by 4 gives 0.04 of the clip.
        currentPercent %= 0.25f;
        percent = Mathf.Pow(currentPercent * 4.0f, 2);
        percent /= 4.0f;
        if (percent < 0) { percent = 0; }
        // Values just under the end snap to 1.
        if (percent > 0.99f) { percent = 1; }
        anim["Spin"].normalizedTime = percent;
        anim.Play("Spin");
    }

    public void StartEmitter()
    {
        lanternEmitter.emit = true;
        lanternExplosion.emit = true;
    }
}

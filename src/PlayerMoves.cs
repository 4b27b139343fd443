/*
 * Drives the astronaut. UI buttons call the Go methods, which cancel the current action, block the
 * buttons and start WalkTo. WalkTo waits for the idle clip, walks to a point and then starts the
 * action coroutine it was given. Action coroutines set Animator flags and haveaction, after which
 * Update counts frames and calls onplanet.NextHour every 180 frames. Cancel clears all of this and
 * re-enables the buttons. Update also watches x crossing fixed thresholds to open and close the
 * two doors and to play the oxygen effects.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerMoves : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        anim = gameObject.GetComponent<Animator>();
        // An object with this exact name must exist when Start runs; its volume is cross-faded
        // with the dance loops.
        music = GameObject.Find("Music(Clone)").GetComponent<AudioSource>();
        // Seeded here so the first Update's crossing checks compare against the real start
        // position.
        lastpos = transform.position.x;
        idle = false;
    }
    // Update is called once per frame
    void Update()
    {
        // Hours are counted in frames, not seconds. At 60 frames per second one hour passes every
        // 3 seconds.
        if (haveaction == true)
        {
            counter++;
            if (counter >= 180)
            {
                counter = 0;
                onplanet.NextHour();
            }
        }
        currpos = transform.position.x;
        // A positive x scale means facing right, since WalkTo sets +0.5 toward larger x. A door
        // event fires only on the frame x passes a threshold: with lastpos 2.5 and currpos 2.56,
        // the 2.53 check closes the inner door and plays o2out.
        if (transform.localScale.x > 0)
        {
            if (lastpos < 0.73f & currpos > 0.73f)
            {
                DoorInOpen();
            }
            if (lastpos < 2.53f & currpos > 2.53f)
            {
                DoorInClose();
                o2out.Play();
                aoxygen.Play();
            }
            if (lastpos < 4.6f & currpos > 4.6f)
            {
                DoorOutOpen();
            }
            if (lastpos < 6.79f & currpos > 6.79f)
            {
                DoorOutClose();
            }
        }
        else
        {
            // Walking left uses partly different thresholds (2.8 and 4.92 instead of 2.53 and
            // 4.6), so a door changes state at a different spot in each direction.
            if (lastpos > 0.73f & currpos < 0.73f)
            {
                DoorInClose();
            }
            if (lastpos > 2.8f & currpos < 2.8f)
            {
                DoorInOpen();
            }
             if (lastpos > 4.92f & currpos < 4.92f)
            {
                DoorOutClose();
                o2in.Play();
                aoxygen.Play();
            }
            if (lastpos > 6.79f & currpos < 6.79f)
            {
                DoorOutOpen();
            }

        }
        // Stored after the checks so the next frame compares against this frame's position.
        lastpos = transform.position.x;
    }
    /// <summary>
    /// Yield instructions are cached and reused so the coroutines don't allocate a new one on every
    /// wait.
    /// </summary>
    WaitForSeconds wait02 = new WaitForSeconds(0.2f);
    WaitForSeconds wait1 = new WaitForSeconds(1f);
    WaitForSeconds wait15 = new WaitForSeconds(1.5f);
    public Button bsleep;
    public Button beat;
    public Button bdance;
    public Button btv;
    public Transform point1;
    public Transform tvpoint;
    public Transform eatpoint;
    public Transform o2point;
    public GameObject tvcontent;
    public GameObject tvcontent2;
    public ParticleSystem svarka;
    public ParticleSystem flash;
    public ParticleSystem o2in;
    public ParticleSystem o2out;
    public float speed;
    public AudioSource[] danceloop;
    public AudioSource asvarka;
    public AudioSource awrench;
    public AudioSource ahammer;
    public AudioSource amicrovawe;
    public AudioSource ahrap;
    public AudioSource adopen;
    public AudioSource adclose;
    public AudioSource aoxygen;
    public OnPlanet onplanet;
    public string actionname;
    public Animator doorin;
    public Animator doorout;
    private Animator anim;
    private AudioSource music;
    private int track;
    /// <summary>
    /// True while an action runs; only then does Update advance game hours.
    /// </summary>
    private bool haveaction;
    private bool idle;
    /// <summary>
    /// Frames counted since the last hour, reset to 0 whenever an action starts.
    /// </summary>
    private float counter;
    private float lastpos;
    private float currpos;
    /// <summary>
    /// Waits until layer 0 plays the idle clip, then faces the target and moves along x until it
    /// matches exactly, which MoveTowards reaches on its final step. It then starts nextaction on
    /// this object, so Cancel's StopAllCoroutines stops the walk and the chained action alike.
    /// </summary>
    IEnumerator WalkTo(Transform mypoint, IEnumerator nextaction)
    {
        while (anim.GetCurrentAnimatorClipInfo(0)[0].clip.ToString() != "idle (UnityEngine.AnimationClip)")
        {
            yield return null;
        }
        if (mypoint.position.x > transform.position.x)
        {
            transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        }
        else
        {
            transform.localScale = new Vector3(-0.5f, 0.5f, 0.5f);
        }
        anim.SetBool("walkbool", true);
        while (transform.position.x != mypoint.position.x)
        {
            // Y and z are kept, so only x changes. The step is speed per frame scaled by
            // timeScale, not by deltaTime.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(mypoint.position.x, transform.position.y, transform.position.z), speed * Time.timeScale);
            yield return null;
        }
        anim.SetBool("walkbool", false);
        StartCoroutine(nextaction);
    }
    /// <summary>
    /// Reaching o2point starts no action: Cancel just clears the flags and re-enables the buttons.
    /// </summary>
    IEnumerator O2()
    {
        Cancel();
        yield return null;
    }
    /// <summary>
    /// Sets the repair animation type. For types 1, 2 and 3 it waits 1.5 s and starts that type's
    /// effects and sound; any other value skips the switch.
    /// </summary>
    IEnumerator Work(int worktype)
    {
        anim.SetBool("cancel", false);
        anim.SetBool("ttwbool", true);
        anim.SetInteger("work", worktype);
        switch (worktype)
        {
            case 1:
                yield return wait15;
                flash.Play();
                svarka.Play();

                asvarka.Play();
                break;
            case 2:
                yield return wait15;
                ahammer.Play();
                break;
            case 3:
                yield return wait15;
                awrench.Play();
                break;
        }
        // Set after the delay, so for types 1 to 3 hours only start counting 1.5 s after arriving.
        haveaction = true;
        counter = 0;
        yield return null;
    }
    /// <summary>
    /// Disabling the Button components stops clicks during a walk or action; true blocks them and
    /// false restores them.
    /// </summary>
    public void BlockButtons(bool state)
    {
        beat.enabled = !state;
        bsleep.enabled = !state;
        bdance.enabled = !state;
        btv.enabled = !state;
    }
    /// <summary>
    /// Range(1, 4) on ints excludes 4, so the work type is 1, 2 or 3.
    /// </summary>
    public void Create(Transform pos)
    {
        BlockButtons(true);
        StartCoroutine(WalkTo(pos, Work(UnityEngine.Random.Range(1, 4))));
    }
    /// <summary>
    /// Waits for idle, clears cancel and waits one frame before raising die, then reports the cause
    /// to onplanet.GameOver.
    /// </summary>
    IEnumerator Die(string type)
    {
        while (anim.GetCurrentAnimatorClipInfo(0)[0].clip.ToString() != "idle (UnityEngine.AnimationClip)")
        {
            yield return null;
        }
        anim.SetBool("cancel", false);
        yield return null;
        anim.SetBool("die", true);
        onplanet.GameOver(type);
    }
    /// <summary>
    /// Faces right, sets the sleep flag and starts counting hours at once.
    /// </summary>
    IEnumerator Sleep()
    {
        actionname = "Sleep";
        anim.SetBool("cancel", false);
        transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        anim.SetBool("sleepbool", true);
        haveaction = true;
        counter = 0;
        // Range(0, 3) returns 0, 1 or 2, so ahrap plays after 1.5 s one time in three.
        if (UnityEngine.Random.Range(0, 3) == 0)
        {
            yield return wait15;
            ahrap.Play();
        }
        yield return null;
    }
    /// <summary>
    /// Shows and animates tvcontent while sitting; Cancel hides it again.
    /// </summary>
    IEnumerator Sit()
    {
        actionname = "Fun";
        anim.SetBool("cancel", false);
        anim.SetBool("sitbool", true);
        tvcontent.GetComponent<Animator>().enabled = true;
        tvcontent.GetComponent<SpriteRenderer>().enabled = true;
        haveaction = true;
        counter = 0;
        yield return null;
    }
    /// <summary>
    /// Type 0, 1 or 2 picks the action name; any other value leaves the None set by Cancel. This
    /// action uses tvcontent2 instead of tvcontent.
    /// </summary>
    IEnumerator Learn(int type)
    {
        switch (type)
        {
            case 0: actionname = "Metallurgy";
                break;
            case 1: actionname = "Botanic";
                break;
            case 2: actionname = "Oil";
                break;
        }
        anim.SetBool("cancel", false);
        anim.SetBool("sitbool", true);
        tvcontent2.GetComponent<Animator>().enabled = true;
        tvcontent2.GetComponent<SpriteRenderer>().enabled = true;
        haveaction = true;
        counter = 0;
        yield return null;
    }

    /// <summary>
    /// Hours start counting at once, and the amicrovawe sound plays after 1 s.
    /// </summary>
    IEnumerator Eat()
    {
        actionname = "Eat";
        anim.SetBool("cancel", false);
        anim.SetBool("eatbool", true);
        haveaction = true;
        counter = 0;
        yield return wait1;
        amicrovawe.Play();
        yield return null;
    }
    /// <summary>
    /// Cross-fades from music to the chosen loop in 0.1 steps every 0.2 s. From volume 1 this takes
    /// about 10 steps, roughly 2 s.
    /// </summary>
    IEnumerator LoopOn()
    {
        danceloop[track].Play();
        while (music.volume > 0)
        {
            music.volume -= 0.1f;
            danceloop[track].volume += 0.1f;
            yield return wait02;
        }
        yield return null;
    }
    /// <summary>
    /// Reverse fade: raises music back toward 1 while lowering the given loop, then stops it. Cancel
    /// starts this only after StopAllCoroutines, so a running LoopOn can't work against it.
    /// </summary>
    IEnumerator LoopOff(int loop)
    {
        while (music.volume < 1)
        {
            music.volume += 0.1f;
            danceloop[loop].volume -= 0.1f;
            yield return wait02;
        }
        danceloop[loop].Stop();
        yield return null;
    }
    /// <summary>
    /// dancetype (1 to 4) picks the animation; RandomDance has already set track before this runs.
    /// </summary>
    IEnumerator Dance(int dancetype)
    {
        actionname = "Fun";
        anim.SetBool("cancel", false);
        transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        anim.SetBool("dancebool", true);
        anim.SetInteger("dance", dancetype);
        StartCoroutine(LoopOn());
        haveaction = true;
        counter = 0;
        yield return null;
    }
    /// <summary>
    /// Starts nextaction once the idle clip plays, with idle true while waiting.
    /// </summary>
    IEnumerator WaitIdle(IEnumerator nextaction)
    {
        idle = true;
        while (anim.GetCurrentAnimatorClipInfo(0)[0].clip.ToString() != "idle (UnityEngine.AnimationClip)")
        {
            yield return null;
        }
        StartCoroutine(nextaction);
        idle = false;
    }
    /// <summary>
    /// Every Go method follows the same order: click sound, Cancel, start the walk, block the
    /// buttons. Cancel must come first, because its StopAllCoroutines and BlockButtons(false) would
    /// otherwise kill the new walk and undo the block.
    /// </summary>
    public void GoSleep()
    {
        onplanet.click.Play();
        Cancel();
        StartCoroutine(WalkTo(point1, Sleep()));
        BlockButtons(true);
    }
    public void GoSit()
    {
        onplanet.click.Play();
        Cancel();
        StartCoroutine(WalkTo(tvpoint, Sit()));
        BlockButtons(true);
    }
    public void GoLearn(int type)
    {
        onplanet.click.Play();
        Cancel();
        StartCoroutine(WalkTo(tvpoint, Learn(type)));
        BlockButtons(true);
    }
    public void GoO2()
    {
        onplanet.click.Play();
        Cancel();
        StartCoroutine(WalkTo(o2point, O2()));
        BlockButtons(true);
    }
    public void GoEat()
    {
        onplanet.click.Play();
        Cancel();
        actionname = "Eat";
        StartCoroutine(WalkTo(eatpoint, Eat()));
        BlockButtons(true);
    }
    /// <summary>
    /// Stops any action, then plays the death once the astronaut is idle.
    /// </summary>
    public void Death(string type)
    {
        Cancel();
        StartCoroutine(Die(type));
    }
    /// <summary>
    /// Range(1, 5) gives 1 to 4. Dances 1 and 2 share track 0, dance 3 uses track 1 and dance 4
    /// uses track 2, so danceloop needs at least three entries.
    /// </summary>
    public void RandomDance()
    {
        onplanet.click.Play();
        Cancel();
        int dancetype = UnityEngine.Random.Range(1, 5);
        switch (dancetype)
        {
            case 1:
                track = 0;
                break;
            case 2:
                track = 0;
                break;
            case 3:
                track = 1;
                break;
            case 4:
                track = 2;
                break;
        }
        StartCoroutine(WalkTo(point1, Dance(dancetype)));
        BlockButtons(true);
    }
    /// <summary>
    /// Resets every action flag, hides both TV contents and stops all coroutines on this object,
    /// including any walk, action or fade. Buttons end up enabled again.
    /// </summary>
    public void Cancel()
    {
        haveaction = false;
        actionname = "None";
        anim.SetBool("cancel", true);
        anim.SetBool("sleepbool", false);
        anim.SetBool("dancebool", false);
        anim.SetBool("ttwbool", false);
        anim.SetBool("sitbool", false);
        anim.SetBool("eatbool", false);
        anim.SetBool("walkbool", false);
        tvcontent.GetComponent<Animator>().enabled = false;
        tvcontent.GetComponent<SpriteRenderer>().enabled = false;
        tvcontent2.GetComponent<Animator>().enabled = false;
        tvcontent2.GetComponent<SpriteRenderer>().enabled = false;
        StopAllCoroutines();
        // track still holds the last dance's index, so that loop fades out here if it is playing.
        if (danceloop[track].isPlaying == true)
        {
            StartCoroutine(LoopOff(track));
        }
        if (ahammer.isPlaying == true)
        {
            ahammer.Stop();
        }
        if (awrench.isPlaying == true)
        {
            awrench.Stop();
        }
        if (asvarka.isPlaying == true)
        {
            asvarka.Stop();
        }
        if (ahrap.isPlaying == true)
        {
            ahrap.Stop();
        }
        flash.Stop();
        svarka.Stop();
        BlockButtons(false);
    }
    /// <summary>
    /// Each door method sets one of dooropen and doorclose and clears the other, so the Animator
    /// never sees both set.
    /// </summary>
    private void DoorInOpen()
    {
        doorin.SetBool("dooropen", true);
        doorin.SetBool("doorclose", false);
        adopen.Play();
    }
    private void DoorInClose()
    {
        doorin.SetBool("dooropen", false);
        doorin.SetBool("doorclose", true);
        adclose.Play();
    }
    private void DoorOutOpen()
    {
        doorout.SetBool("dooropen", true);
        doorout.SetBool("doorclose", false);
        adopen.Play();
    }
    private void DoorOutClose()
    {
        doorout.SetBool("dooropen", false);
        doorout.SetBool("doorclose", true);
        adclose.Play();
    }
}

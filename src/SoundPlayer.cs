/*
 * Plays a clip on the animated object's AudioSource when the animator state is entered (time 0) or
 * exited (time 1), and sets the animator's isRepeatEnable flag.
 */
using UnityEngine;

public class SoundPlayer : StateMachineBehaviour {

    public int time;
    public float delay;
    public  AudioClip clip;
    public bool isRepeatEnable;

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (time == 0)
        {
            AudioSource audioSource = animator.gameObject.GetComponent<AudioSource>();
            audioSource.clip = clip;
            audioSource.PlayDelayed(delay);
        }
        animator.SetBool("isRepeatEnable", isRepeatEnable);
    }

    override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        AudioSource audioSource = animator.gameObject.GetComponent<AudioSource>();

        if (time == 1)
        {
            audioSource.clip = clip;
            audioSource.PlayDelayed(delay);
        }
        // On exit, the flag is flipped only once the AudioSource has stopped playing.
        if (!audioSource.isPlaying)
        {
            animator.SetBool("isRepeatEnable", !isRepeatEnable);
        }

    }
}

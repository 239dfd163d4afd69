/*
 * On start, configures the attached Animation component for clip anim: sets the wrap mode,
 * optionally starts it at a random point of its length so copies run out of step, applies the
 * speed and plays it.
 */
using System;
using UnityEngine;

public class AnimationOptions : MonoBehaviour {

    public AnimationClip anim;

    public WrapMode wrap;
    public bool randomTime;

    public float speed = 1f;

    void Start() {
        GetComponent<Animation>().wrapMode = wrap;
        if (randomTime) GetComponent<Animation>()[anim.name].time = UnityEngine.Random.Range(0f, GetComponent<Animation>()[anim.name].length);
        GetComponent<Animation>()[anim.name].speed = speed;

        GetComponent<Animation>().Play(anim.name);
    }
}

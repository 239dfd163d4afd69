/*
 * Chooses a random material index and a random color index once in Awake. It applies that same
 * pair again whenever the object receives OnStateChange or OnViewChange.
 */
using System;
using UnityEngine;

public class RandomDiffuse : MonoBehaviour {

    public Color[] colors;
    public Material[] materials;

    private int colorId;
    private int materialId;

    void Awake() {
        // The integer Range excludes its maximum, giving 0 to Length-1; with an empty array it is
        // 0 but never used.
        colorId = UnityEngine.Random.Range(0, colors.Length);
        materialId = UnityEngine.Random.Range(0, materials.Length);
        UpdateDiffuse();
    }

    void OnStateChange() {
        UpdateDiffuse();
    }
    
    void OnViewChange() {
        UpdateDiffuse();
    }

    void UpdateDiffuse() {
        if (!GetComponent<Renderer>()) return;

        // The material is assigned before the color so the chosen color tints the new material.
        if (materials.Length != 0) GetComponent<Renderer>().material = materials[materialId];
        if (colors.Length != 0) GetComponent<Renderer>().material.color = colors[colorId];
    }
}

/*
 * Marks a water volume for boats: its box collider becomes a trigger, and the boat reads its three
 * wave frequency and amplitude sets and its drag factor.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class FloatableWater : MonoBehaviour {
    public float waveFreq1 = 0;
    public float waveXMotion1 = 0.08f;
    public float waveYMotion1 = 0.015f;

    public float waveFreq2 = 1.3f;
    public float waveXMotion2 = 0.025f;
    public float waveYMotion2 = 0.1f;

    public float waveFreq3 = 0.3f;
    public float waveXMotion3 = 0.125f;
    public float waveYMotion3 = 0.03f;
    
    public float waterDragFactor = 8;

    void Start() {
        collider.isTrigger = true;
    }
}

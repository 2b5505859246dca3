/*
 * Clears the trail's points on every enable, so no segment links its previous position to the new
 * one.
 */
using UnityEngine;

[RequireComponent(typeof(TrailRenderer))]
public class TrailCleaner : MonoBehaviour {

    private TrailRenderer trailRenderer;

    void OnEnable(){
        if (trailRenderer == null) {
            trailRenderer = GetComponent<TrailRenderer> ();
        }
        trailRenderer.Clear ();
    }
}

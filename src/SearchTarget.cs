/*
 * Sets the base radar to a 40×10 box centred on the character 5 units up, and draws its gizmo
 * fully transparent.
 */
using UnityEngine;

public class SearchTarget : Range {
    void Start(){
        startRadarPos = new Vector2(-20f, 5f);
        radarSize = new Vector2(40, 10); 
        
    }
    public override void OnDrawGizmos() {
        Gizmos.color = new Color(0, 0, 0, 0);
        base.OnDrawGizmos();
    }
}

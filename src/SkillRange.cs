/*
 * A component whose Start and Update are both empty, so it does nothing.
 */
using UnityEngine;

public class SkillRange : MonoBehaviour {
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}

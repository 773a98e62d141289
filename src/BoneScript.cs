/*
 * Swaps one bone's material between an opaque and a transparent one, showing whether the skeleton
 * still holds it.
 */
using UnityEngine;

public class BoneScript : MonoBehaviour
{
    Renderer rend;
    public Material opMat;
    public Material transMat;
    private bool enabled = true;

    void Start()
    {
        rend = GetComponent<Renderer>();
    }
    void FixedUpdate()
    {
        
    }
    /// <summary>
    /// True shows transMat and clears enabled; false restores opMat. rend is assigned in Start, so
    /// this needs Start to have run first.
    /// </summary>
    public void SwitchBone(bool transBone)
    {
        if(transBone == true)
        {
            rend.material = transMat;
            enabled = false;
        }
        if(transBone == false)
        {
            rend.material = opMat;
            enabled = true;
        }
        
    }
}

/*
 * Swaps body and tyre textures on the vehicle and its reflection only when targetTexture or
 * targetTyre differs from what was last applied; targets are 1-based indexes into textures and
 * tyres.
 */
using UnityEngine;

[System.Serializable]
public class VehicleTextureLinks : MonoBehaviour
{
    public Transform reflection;
    public Transform reflectionWheels;
    public Transform wheels;

    public Texture[] textures;
    public Texture[] tyres;
    public int targetTexture;
    public int currentTexture;
    public int targetTyre;
    public int currentTyre;

    public virtual void Awake()
    {
        // Current values default to 0, so the first Update applies textures[0] and tyres[0].
        targetTexture = 1;
        targetTyre = 1;
    }

    public virtual void Update()
    {
        if (currentTexture != targetTexture)
        {
            currentTexture = targetTexture;
            GetComponent<Renderer>().material.mainTexture = textures[currentTexture - 1];
            reflection.GetComponent<Renderer>().material.mainTexture = textures[currentTexture - 1];
        }
        if (currentTyre != targetTyre)
        {
            currentTyre = targetTyre;
            // Children are matched by index, so reflectionWheels needs at least as many children
            // as wheels, in the same order.
            for (int i = 0; i < wheels.childCount; i++)
            {
                wheels.GetChild(i).GetComponent<Renderer>().material.mainTexture = tyres[currentTyre - 1];
                reflectionWheels.GetChild(i).GetComponent<Renderer>().material.mainTexture = tyres[currentTyre - 1];
            }
        }
    }
}

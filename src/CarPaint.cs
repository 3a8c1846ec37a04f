/*
 * At Start, picks one paint material at random and puts it on every listed renderer, so all the
 * parts match.
 */
using System;
using UnityEngine;

public class CarPaint : MonoBehaviour
{
    public MeshRenderer[] mesh;
    public Material[] paints;

    void Start()
    {
        //get random num between 0 and length-1
        int r = UnityEngine.Random.Range(0, paints.Length);

        foreach(MeshRenderer m in mesh)
        {
            m.material = paints[r];
        }
    }
}

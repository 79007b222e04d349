/*
 * MonoBehaviour whose Start and Update hooks hold no code.
 */
using UnityEngine;
public class ForbiddenWordFilter : MonoBehaviour
{

    void Start()
    {

    }


    void Update()
    {

    }

}

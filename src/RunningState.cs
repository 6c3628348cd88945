/*
 * Component with empty Start and Update; it holds no state or behavior.
 */
using UnityEngine;
using UnityEngine.Events;

public class RunningState : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}

/*
 * A base behaviour that looks up its Transform once and returns the cached reference on later
 * calls.
 */
using UnityEngine;

public class MyBehaviour : MonoBehaviour { // custom optimized transform version

    private Transform _trans;

    public Transform trans
    {
        get
        {
            if (_trans == null) _trans = this.transform;
            return _trans;
        }
    }
}

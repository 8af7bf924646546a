/*
 * Holds a serialized value of the generic type and an index, which only the private constructor
 * sets; both serialization callbacks are empty.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class AmmoData<TValue> : ISerializationCallbackReceiver
{
    [SerializeField]
    TValue value;

    [SerializeField]
    int index;

    AmmoData (int index)
    {
        this.index = index;
    }

    public void OnBeforeSerialize()
    {

    }

    public void OnAfterDeserialize()
    {

    }
}

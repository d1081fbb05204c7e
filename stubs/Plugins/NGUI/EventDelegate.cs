// Stand-in for NGUI (outside code no registry serves): only the members this project calls.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// A callback that survives Instantiate: a MonoBehaviour target and a method name are serialised,
/// so a copied delegate calls the method on the copied target.
/// </summary>
[Serializable]
public class EventDelegate
{
    public delegate void Callback();

    [SerializeField] MonoBehaviour mTarget;
    [SerializeField] string mMethodName;
    [NonSerialized] Callback mCallback;

    public EventDelegate(Callback call)
    {
        mCallback = call;
        mTarget = call.Target as MonoBehaviour;
        mMethodName = mTarget != null ? call.Method.Name : null;
    }

    /// <summary>
    /// Calls the method by name on the target (nothing if the target was destroyed), or the stored
    /// callback when the target is not a MonoBehaviour.
    /// </summary>
    public void Execute()
    {
        if (!string.IsNullOrEmpty(mMethodName))
        {
            if (mTarget != null)
            {
                FindMethod(mTarget.GetType(), mMethodName)
                    .Invoke(mTarget, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            return;
        }
        if (mCallback != null)
        {
            mCallback();
        }
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list == null)
        {
            return;
        }
        foreach (EventDelegate del in list.ToArray())
        {
            if (del != null)
            {
                del.Execute();
            }
        }
    }

    static MethodInfo FindMethod(Type type, string name)
    {
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (Type t = type; t != null; t = t.BaseType)
        {
            // Only parameterless methods are found here. NGUI's EventDelegate also calls methods
            // that take parameters.
            MethodInfo method = t.GetMethod(name, flags, null, Type.EmptyTypes, null);
            if (method != null)
            {
                return method;
            }
        }
        throw new MissingMethodException(type.Name, name);
    }

    public override bool Equals(object obj)
    {
        EventDelegate other = obj as EventDelegate;
        if (other == null)
        {
            return false;
        }
        if (mMethodName != null || other.mMethodName != null)
        {
            return ReferenceEquals(mTarget, other.mTarget) && mMethodName == other.mMethodName;
        }
        return mCallback != null && mCallback.Equals(other.mCallback);
    }

    public override int GetHashCode()
    {
        if (mMethodName != null)
        {
            return RuntimeHelpers.GetHashCode(mTarget) ^ mMethodName.GetHashCode();
        }
        return mCallback != null ? mCallback.GetHashCode() : 0;
    }
}

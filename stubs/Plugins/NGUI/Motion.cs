// Stand-in for NGUI (outside code no registry serves): only the members this project calls.
// Layout and motion: grid, center-on-child callbacks, spring, tweener, animation player, typewriter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Lays its active direct children out along x, a cell apart. Its Update repositions once and
/// disables the grid, so enabling it asks for a reposition.
/// </summary>
public class UIGrid : MonoBehaviour
{
    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    public Sorting sorting = Sorting.None;
    public float cellWidth = 200f;

    protected virtual void Update()
    {
        Reposition();
        enabled = false;
    }

    /// <summary>The active direct children, in sibling order (by name when Alphabetic).</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        // Only Alphabetic sorts here. NGUI's UIGrid also sorts Horizontal, Vertical and Custom.
        if (sorting == Sorting.Alphabetic)
        {
            list = list.OrderBy(t => t.name, StringComparer.Ordinal).ToList();
        }
        return list;
    }

    public void Reposition()
    {
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            list[i].localPosition = new Vector3(i * cellWidth, 0f, list[i].localPosition.z);
        }
    }

    public void AddChild(Transform trans, bool sort)
    {
        trans.parent = transform;
        Reposition();
    }
}

/// <summary>Holds the callbacks that whatever centers a child raises.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);
    public delegate void OnFinishedCallback();

    public OnCenterCallback onCenter;
    public OnFinishedCallback onFinished;
}

/// <summary>While enabled, moves its position toward the target and disables itself on arrival.</summary>
public class SpringPosition : MonoBehaviour
{
    public Vector3 target = Vector3.zero;
    public float strength = 10f;
    public bool worldSpace;

    protected virtual void Update()
    {
        Vector3 current = worldSpace ? transform.position : transform.localPosition;
        Vector3 next = Vector3.Lerp(current, target, 1f - (float)Math.Exp(-strength * Time.deltaTime));
        bool arrived = Vector3.Distance(next, target) < 0.01f;
        if (arrived)
        {
            next = target;
        }
        if (worldSpace)
        {
            transform.position = next;
        }
        else
        {
            transform.localPosition = next;
        }
        if (arrived)
        {
            enabled = false;
        }
    }
}

/// <summary>Moves tweenFactor toward 1 (forward) or 0 (reverse) over duration, on the unscaled clock.</summary>
public class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public float tweenFactor;
    [NonSerialized] int mDirection;

    public void PlayForward()
    {
        mDirection = 1;
        enabled = true;
    }

    public void PlayReverse()
    {
        mDirection = -1;
        enabled = true;
    }

    protected virtual void Update()
    {
        if (mDirection == 0)
        {
            return;
        }
        float goal = mDirection > 0 ? 1f : 0f;
        tweenFactor = duration > 0f ? Mathf.MoveTowards(tweenFactor, goal, RealTime.deltaTime / duration) : goal;
        if (tweenFactor == goal)
        {
            mDirection = 0;
            enabled = false;
        }
    }
}

/// <summary>Plays a clip on the target Animation, then runs onFinished on the next frame.</summary>
public class UIPlayAnimation : MonoBehaviour
{
    public Animation target;
    public string clipName;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    [NonSerialized] bool mLastForward;

    public void Play(bool forward)
    {
        Play(forward, true);
    }

    /// <summary>
    /// With onlyIfDifferent, nothing happens while the clip is still playing in the same direction.
    /// The stand-in Animation has no reverse, so both directions play the clip.
    /// </summary>
    public void Play(bool forward, bool onlyIfDifferent)
    {
        if (onlyIfDifferent && mLastForward == forward && target.IsPlaying(clipName))
        {
            return;
        }
        mLastForward = forward;
        target.Play(clipName);
        StartCoroutine(FinishNextFrame());
    }

    IEnumerator FinishNextFrame()
    {
        yield return null;
        EventDelegate.Execute(onFinished);
    }
}

/// <summary>Reveals the text of the UILabel on its GameObject a few characters a second.</summary>
[RequireComponent(typeof(UILabel))]
public class TypewriterEffect : MonoBehaviour
{
    public int charsPerSecond = 20;
    [NonSerialized] string mFullText;
    [NonSerialized] string mShown;
    [NonSerialized] float mElapsed;

    public void ResetToBeginning()
    {
        UILabel label = GetComponent<UILabel>();
        if (mFullText == null || label.text != mShown)
        {
            mFullText = label.text ?? "";
        }
        mElapsed = 0f;
        Show(label);
    }

    protected virtual void Update()
    {
        UILabel label = GetComponent<UILabel>();
        if (mFullText == null || label.text != mShown)
        {
            // New text (or the first frame): reveal it from the start.
            mFullText = label.text ?? "";
            mElapsed = 0f;
        }
        else
        {
            mElapsed += RealTime.deltaTime;
        }
        Show(label);
    }

    void Show(UILabel label)
    {
        int count = Math.Min(mFullText.Length, (int)(mElapsed * charsPerSecond));
        mShown = mFullText.Substring(0, count);
        label.text = mShown;
    }
}

// Stand-in for NGUI (outside code no registry serves): only the members this project calls.
// Buttons, toggles, inputs, sliders and popup lists; a changed value runs onChange with `current` set.
using System.Collections.Generic;
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
    public enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled,
    }

    public State state = State.Normal;
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
}

/// <summary>A control whose changed value runs onChange with the static current set to it.</summary>
public abstract class UIValueControl<TControl, TValue> : MonoBehaviour where TControl : UIValueControl<TControl, TValue>
{
    public static TControl current;

    public List<EventDelegate> onChange = new List<EventDelegate>();
    [SerializeField] protected TValue mValue;

    public TValue value
    {
        get { return mValue; }
        set
        {
            value = Limit(value);
            if (Equals(mValue, value))
            {
                return;
            }
            mValue = value;
            TControl previous = current;
            current = (TControl)this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }

    protected virtual TValue Limit(TValue value)
    {
        return value;
    }
}

public class UIToggle : UIValueControl<UIToggle, bool>
{
}

public class UIInput : UIValueControl<UIInput, string>
{
    public UIInput()
    {
        mValue = "";
    }
}

/// <summary>Its value is kept within 0..1.</summary>
public class UISlider : UIValueControl<UISlider, float>
{
    public UISlider()
    {
        mValue = 1f;
    }

    protected override float Limit(float value)
    {
        return Mathf.Clamp01(value);
    }
}

public class UIPopupList : MonoBehaviour
{
    public List<string> items = new List<string>();
    /// <summary>
    /// A plain field here, so setting it runs no callback, unlike NGUI's UIPopupList, whose value
    /// setter notifies listeners.
    /// </summary>
    public string value;

    public void Clear()
    {
        items.Clear();
    }

    public void AddItem(string text)
    {
        items.Add(text);
    }
}

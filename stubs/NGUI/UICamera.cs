// Stand-in for NGUI's UICamera: it has no input of its own; Click delivers a click to an object as NGUI's camera would.
using UnityEngine;

public static class UICamera
{
    /// <summary>
    /// Clicks the object: its UIEventListener.onClick, its UIButton.onClick delegates (when the button is enabled)
    /// and its UIToggle (which flips). An inactive object, or one whose collider is disabled, takes no click.
    /// Returns whether anything handled the click.
    /// </summary>
    public static bool Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
            return false;
        Collider col = go.GetComponent<Collider>();
        if (col != null && !col.enabled)
            return false;

        bool handled = false;
        UIEventListener listener = go.GetComponent<UIEventListener>();
        if (listener != null && listener.onClick != null)
        {
            listener.onClick(go);
            handled = true;
        }
        foreach (UIButton button in go.GetComponents<UIButton>())
        {
            if (!button.isEnabled || !EventDelegate.IsValid(button.onClick))
                continue;
            UIButton.current = button;
            EventDelegate.Execute(button.onClick);
            UIButton.current = null;
            handled = true;
        }
        UIToggle toggle = go.GetComponent<UIToggle>();
        if (toggle != null && toggle.enabled)
        {
            toggle.value = !toggle.value;
            handled = true;
        }
        return handled;
    }
}

using UnityEngine;

/// <summary>
/// These classes are used by Animation and TweenPosition. Their purpose is to provide a way
/// to keep animation when the game is paused, as is the case with game menus.
/// </summary>

namespace AnimationOrTween
{
    // Animations can be triggered multiple ways
    public enum Trigger
    {
        /// <summary>
        /// Each value selects which NGUI notification starts the animation.
        /// </summary>
        OnClick,            // Trigger on the "OnClick" notification
        OnHover,            // More complex behavior below... Trigger when the "hover" notification is sent out.
        OnPress,            // Trigger when the "press" notification is sent out.
        OnHoverTrue,        // Trigger when the mouse hovers over the widget - runs forward, hover off - reversed
        OnHoverFalse,       // Trigger when the mouse stops hovering over the widget - runs forward, hover over - reversed
        OnPressTrue,        // Trigger when the mouse presses down on the widget - runs forward, press up - reversed
        OnPressFalse,       // Trigger when the mouse stops pressing down on the widget - runs forward, press down - reversed
        OnActivate,         // Triggers when the boolean changes, running it forward when 'true', and reversed when 'false'
        OnActivateTrue,     // Same as above, but doesn't play in reverse when it changes to 'false'
        OnActivateFalse,    // Same as above, but doesn't play in reverse when it changes to 'true'
        OnDoubleClick,      // Trigger on the "OnDoubleClick" notification
        OnSelect,           // Trigger on the "OnSelect" notification
        OnSelectTrue,       // Trigger when the widget gets selected - runs forward, deselect - reversed
        OnSelectFalse,      // Trigger when the widget gets selected - runs forward, select - reversed
    }

    // Animation play direction. Toggle means "forward" when not playing, and "reverse" if playing playing forward.
    public enum Direction { Reverse = -1, Toggle = 0, Forward = 1 }

    // Determines if the animation script should initially be disabled or not
    public enum DisableCondition { DisableAfterReverse = -1, DoNotDisable = 0, DisableAfterForward = 1 }

    // Determines what to do if a script is disabled but it's activated again
    public enum EnableCondition { DoNothing = 0, EnableThenPlay = 1, IgnoreDisabledState = 2 }
}

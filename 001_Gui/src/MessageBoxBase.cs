/*
 * Base class for message boxes that keeps the close callbacks and an optional timeout action.
 * Every close path (OK, cancel, window close or auto-timeout) goes through CloseWindow, which
 * calls the callbacks with the action type and then DestroyWindow. SetTimeToLive starts a
 * countdown that reports each remaining second to OnTimeLeftUpdated and closes as Cancel when it
 * reaches zero.
 */
using System;
using System.Collections;
using UnityEngine;

public abstract class MessageBoxBase : Window
{
    private System.Action onTimeout;

    private static OnMessageBoxClose bui;

	/// <summary>
	/// Starts as an empty delegate so that AddOnClosedAction can chain handlers with += from the
	/// very first call.
	/// </summary>
	private OnMessageBoxClose onClosed = delegate( MessageBoxActionType a ) { return; };
  
    protected abstract void SetOkButtonText( string text );
    protected abstract void SetMainText( string mainText );

    /// <summary>
    /// A function to inherit for showing timeleft
    /// </summary>
    protected virtual void OnTimeLeftUpdated( string mainText )
    {
    }

    private IEnumerator AutoCloser( uint timeout )
    {
        // For a timeout of 3, this reports 3, 2 and 1 seconds, one second apart, and closes after
        // about three seconds.
        for ( uint i = timeout; i > 0; i-- )
        {
            string timeLeft = Gui.Tools.SecondsToTimeString(i);
            OnTimeLeftUpdated( timeLeft );
            yield return new WaitForSeconds(1);
        }
        CloseWindow( MessageBoxActionType.Cancel );   

        // Runs after the close callbacks and only on the timeout path; a manual cancel triggers
        // the callbacks but not this action.
        if ( onTimeout != null )
        {
            onTimeout();
        }
    }
  
    public void CloseWindow( MessageBoxActionType actionType )
    {
        if ( onClosed != null )
        {
            onClosed( actionType );
        }
        DestroyWindow();
    }

    public void OnCloseWindow()
    {
        CloseWindow( MessageBoxActionType.Cancel );
    }

    public void OnOkPressed()
    {
        CloseWindow( MessageBoxActionType.Ok );
    }

    public void OnCollapsePressed()
    {
    }

    public void OnUncollapsePressed()
    {
    }

    public void SetTimeoutAction( System.Action action )
    {
        onTimeout = action;
    }

    protected void SetTimeToLive( uint timeToLive )
    {
        // A time to live of zero leaves the box open until the user closes it.
        if ( timeToLive > 0 )
        {
            StartCoroutine( AutoCloser( timeToLive ) );
        }
    }

    protected void AddOnClosedAction( OnMessageBoxClose onPressed )
    {
        onClosed += onPressed;
    }

    protected virtual void DestroyWindow()
    {
        Destroy( gameObject );
    }

    #region Window

    public override bool IsBigWindow
    {
        get {
            return false;
        }
    }
    #endregion
}

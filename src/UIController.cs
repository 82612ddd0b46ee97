using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of every screen. GameUI calls the OnUI* steps as the screen is shown, covered, uncovered,
/// refreshed each frame and released, and tells the registered listeners alongside. The listener
/// lists stay null until the first listener registers.
/// </summary>
public class UIController : MonoBehaviour {
    public List<IActiveUIListener> ActiveListeners { get; private set; }
    public List<IRefreshUIListener> RefreshListeners { get; private set; }

    public virtual void OnUIStart() {
    }

    public virtual void OnUIRefresh() {
    }

    public virtual void OnUIActive() {
    }

    public virtual void OnUIDeactive() {
    }

    public virtual void OnUIRemoved() {
    }

    public void RegisterActiveListener(IActiveUIListener listener) {
        if(ActiveListeners == null) {
            ActiveListeners = new List<IActiveUIListener>();
        }
        if(!ActiveListeners.Contains(listener)) {
            ActiveListeners.Add(listener);
        }
    }

    public void UnregisterActiveListener(IActiveUIListener listener) {
        if(ActiveListeners != null) {
            ActiveListeners.Remove(listener);
        }
    }

    public void RegisterRefreshListener(IRefreshUIListener listener) {
        if(RefreshListeners == null) {
            RefreshListeners = new List<IRefreshUIListener>();
        }
        if(!RefreshListeners.Contains(listener)) {
            RefreshListeners.Add(listener);
        }
    }

    public void UnregisterRefreshListener(IRefreshUIListener listener) {
        if(RefreshListeners != null) {
            RefreshListeners.Remove(listener);
        }
    }
}

/*
 * Wraps the native data of a session-change event: a branch string, a change number and a session
 * reference. Branch and SessionReference are fetched once and then cached in fields. ChangeNumber
 * asks native code on every read. The wrapper owns the native pointer and releases it once,
 * through Dispose or the finalizer.
 */
using System;
using UnityPlugin;
using UnityAOT;

namespace Multiplayer
{
  public class MultiplayerSessionChangeEventArgs : UnityAOT.IWrappedObject, System.IDisposable
  {
    public System.String Branch
    {
      get
      {
        // m_Branch is passed by ref so the helper can store the converted string, and the lambda
        // supplies the native string pointer when conversion is needed.
        return UnityPlugin.Utils.MarshalCachedString(ref m_Branch, () => { return MultiplayerSessionChangeEventArgsPlugin.MultiplayerSessionChangeEventArgs_Branch(m_Self); });
      }
    }
    public System.UInt64 ChangeNumber
    {
      get
      {
        return MultiplayerSessionChangeEventArgsPlugin.MultiplayerSessionChangeEventArgs_ChangeNumber(m_Self);
      }
    }
    public ServicesMultiplayerSessionReference SessionReference
    {
      get
      {
        if (m_SessionReference == null)
        {
          System.IntPtr _retVal = MultiplayerSessionChangeEventArgsPlugin.MultiplayerSessionChangeEventArgs_SessionReference(m_Self);
          // A zero pointer returns null without caching, so the next read asks native code again.
          if (_retVal == System.IntPtr.Zero)
          {
            return null;
          }
    
          m_SessionReference = new ServicesMultiplayerSessionReference(_retVal);
        }

        return m_SessionReference;
      }
    }

    private System.IntPtr m_Self;
    private System.String m_Branch;
    /// <summary>
    /// Caches the session-reference wrapper after the first non-zero read; DisposeImpl does not
    /// clear it.
    /// </summary>
    private ServicesMultiplayerSessionReference m_SessionReference;
    public MultiplayerSessionChangeEventArgs(System.IntPtr self)  
    {
      SetNativePtr(self);
    }
    
    public MultiplayerSessionChangeEventArgs() 
    {
      m_Self = System.IntPtr.Zero;
    }

    public void SetNativePtr(System.IntPtr self)
    {
      m_Self = self;
    }

    public System.IntPtr GetNativePtr()
    {
      return m_Self;
    }

    ~MultiplayerSessionChangeEventArgs()
    {
      DisposeImpl();
    }


    public void Dispose()
    {
      DisposeImpl();
      System.GC.SuppressFinalize(this);
    }

    private void DisposeImpl()
    {
      // The zero check and the reset let Dispose and the finalizer both run without freeing the
      // native object twice.
      if (m_Self != System.IntPtr.Zero)
      {
        MultiplayerSessionChangeEventArgsPlugin.MultiplayerSessionChangeEventArgs_Dispose(m_Self);
        m_Self = System.IntPtr.Zero;
      }
    }
  }

} // Multiplayer

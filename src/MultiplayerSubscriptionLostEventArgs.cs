/*
 * Holds and owns the native pointer of a lost-subscription event and exposes no event data. It
 * releases the pointer through the native Dispose export at most once, whether through Dispose or
 * the finalizer.
 */
using System;
using UnityPlugin;
using UnityAOT;

namespace Multiplayer
{
  public class MultiplayerSubscriptionLostEventArgs : UnityAOT.IWrappedObject, System.IDisposable
  {
    private System.IntPtr m_Self;
    public MultiplayerSubscriptionLostEventArgs(System.IntPtr self)  
    {
      SetNativePtr(self);
    }
    
    public MultiplayerSubscriptionLostEventArgs() 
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

    ~MultiplayerSubscriptionLostEventArgs()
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
      // Skipped when the pointer is already zero, so repeated Dispose or a later finalization is
      // harmless.
      if (m_Self != System.IntPtr.Zero)
      {
        MultiplayerSubscriptionLostEventArgsPlugin.MultiplayerSubscriptionLostEventArgs_Dispose(m_Self);
        m_Self = System.IntPtr.Zero;
      }
    }
  }

} // Multiplayer

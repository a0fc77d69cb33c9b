/*
 * Declares native entry points for creating, recreating and destroying associations and for
 * association events. It also defines SecureTunnelListener, which registers for incoming secure
 * tunnels on a template. The listener's constructor allocates a GCHandle to itself and passes it
 * as user data along with a static thunk, then receives a listener token and a template pointer.
 * When native code fires, the thunk turns the handle back into the listener, wraps the tunnel
 * pointer and raises OnIncomingSecureTunnel. Dispose unregisters with the token and template, then
 * frees the handle.
 */
using System;
using UnityPlugin;
using UnityAOT;

namespace Multiplayer
{
  /// <summary>
  /// These imports name no calling convention, so the platform default applies, unlike the StdCall
  /// imports in the other plugin classes.
  /// </summary>
  internal class NetworkingManagerPlugin
  {
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "InitializePlugin")]
    public static extern System.Int32 InitializePlugin(System.UInt32 creationFlags);

    /// <summary>
    /// The byte-sized boolean reports whether the asynchronous request was accepted; the template
    /// name is marshaled as a wide string.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "NetworkingManager_CreateAssociationAsync")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern System.Boolean NetworkingManager_CreateAssociationAsync([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] System.String templateName, System.IntPtr secureDeviceAddress, UnityAOT.ObjectResultCallback callback, System.IntPtr userData);

    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "NetworkingManager_RecreateAssociationAsync")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern System.Boolean NetworkingManager_RecreateAssociationAsync([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] System.String templateName, System.IntPtr secureDeviceAddress, UnityAOT.ObjectResultCallback callback, System.IntPtr userData);

    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "CreateAssociationAsyncResult_Dispose")]
    public static extern void CreateAssociationAsyncResult_Dispose(System.IntPtr self);

    /// <summary>
    /// Both out values are needed later: the token and the template pointer have to be passed
    /// together to NetworkingManager_CreateAssociationIncomingEvent_Dispose to unregister.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "NetworkingManager_CreateAssociationIncomingEvent")]
    public static extern void NetworkingManager_CreateAssociationIncomingEvent([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPWStr)] System.String templateName, SecureTunnelListener.OnIncomingSecureTunnelThunkDelegate callback, System.IntPtr SecureTunnelListenerSelf, out System.Int64 token, out System.IntPtr secureDeviceAssociationTemplate);

    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "NetworkingManager_CreateAssociationIncomingEvent_Dispose")]
    public static extern void NetworkingManager_CreateAssociationIncomingEvent_Dispose(System.Int64 token, System.IntPtr secureDeviceAssociationTemplate);

    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "NetworkingManager_DestroyAssociation")]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern System.Boolean NetworkingManager_DestroyAssociation(System.IntPtr secureDeviceAssociation, UnityAOT.GenericActionCallback callback, System.IntPtr userData);

    /// <summary>
    /// Returns a token through out, which has to be given back, with the same association pointer,
    /// to the matching Dispose export.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "NetworkingManager_CreateAssociationStateChangedEvent")]
    public static extern void NetworkingManager_CreateAssociationStateChangedEvent(SecureTunnel.OnStateChangedThunkDelegate callback, System.IntPtr userData, System.IntPtr secureDeviceAssociation, out System.Int64 token);

    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "NetworkingManager_CreateAssociationStateChangedEvent_Dispose")]
    public static extern void NetworkingManager_CreateAssociationStateChangedEvent_Dispose(System.Int64 token, System.IntPtr secureDeviceAssociation);

  }

  public class SecureTunnelListener : IDisposable, IWrappedObject
  {
    /// <summary>
    /// Managed form of the event: the native result code, the listener that raised it, and the
    /// wrapped tunnel, which may be null.
    /// </summary>
    public delegate void IncomingSecureTunnelDelegate(System.UInt32 hresult, SecureTunnelListener listener, SecureTunnel incomingSecureTunnel);
    /// <summary>
    /// Native form of the event; self carries the GCHandle pointer that GetMyObject resolves.
    /// </summary>
    public delegate void OnIncomingSecureTunnelThunkDelegate(System.UInt32 hresult, System.IntPtr incomingSecureTunnel, System.IntPtr self);
    public event IncomingSecureTunnelDelegate OnIncomingSecureTunnel;
    /// <summary>
    /// Zero means no native registration is held.
    /// </summary>
    private System.Int64 m_EventListenerToken;
    private System.IntPtr m_SecureDeviceAssociationTemplate;
    /// <summary>
    /// Handle whose pointer is passed to native code as user data; freed in Dispose.
    /// </summary>
    private System.Runtime.InteropServices.GCHandle m_Handle;

    public SecureTunnelListener(string templateName)
    {
      // this.GetHandle() is evaluated before the native call, so the user data native code
      // receives already resolves to this listener.
      NetworkingManagerPlugin.NetworkingManager_CreateAssociationIncomingEvent(templateName, gOnIncomingSecureTunnelThunk, this.GetHandle(), out m_EventListenerToken, out m_SecureDeviceAssociationTemplate);
    }

    // Kept in a static field: native code calls it for as long as the listener is registered.
    private static readonly OnIncomingSecureTunnelThunkDelegate gOnIncomingSecureTunnelThunk = OnIncomingSecureTunnelThunk;
    [UnityAOT.MonoPInvokeCallback(typeof(UnityAOT.ObjectResultCallback))]
    private static void OnIncomingSecureTunnelThunk(System.UInt32 hresult, System.IntPtr incomingSecureTunnel, System.IntPtr self)
    {
      try 
      {
        // Resolves the listener from the GCHandle pointer; the as cast yields null if the target
        // is not a SecureTunnelListener.
        SecureTunnelListener myObject = SecureTunnelListener.GetMyObject(self);

        if (myObject != null)
        {
          // With no subscribers, the incoming tunnel pointer is not wrapped at all.
          if (myObject.OnIncomingSecureTunnel != null)
          {
            SecureTunnel secureTunnel = null;
            // A zero tunnel pointer is delivered as a null SecureTunnel together with the hresult.
            if (incomingSecureTunnel != System.IntPtr.Zero) {
              secureTunnel = new SecureTunnel(incomingSecureTunnel);
            }
            myObject.OnIncomingSecureTunnel(hresult, myObject, secureTunnel);
          }
        }
      }
      catch (Exception ex) 
      {
        // Exceptions are logged and not rethrown, so none propagates back into the native code
        // that invoked the thunk.
        UnityPlugin.MultiplayerLog.LogCallbackException(UnityPlugin.Utils.FormatException(ex));
      }
    }

    /// <summary>
    /// Only stores the pointer as the template; no registration, token or handle is created.
    /// </summary>
    public SecureTunnelListener(System.IntPtr self)  
    {
      SetNativePtr(self);
    }
    
    /// <summary>
    /// Nothing is registered, so a later Dispose skips the native unregister call.
    /// </summary>
    public SecureTunnelListener() 
    {
      m_EventListenerToken = 0;
      m_SecureDeviceAssociationTemplate = System.IntPtr.Zero;
    }

    /// <summary>
    /// The wrapped native pointer of this class is the association template.
    /// </summary>
    public void SetNativePtr(System.IntPtr self)
    {
      m_SecureDeviceAssociationTemplate = self;
    }

    public System.IntPtr GetNativePtr()
    {
      return m_SecureDeviceAssociationTemplate;
    }
    public void Dispose()
    {
      // The native unregister call is skipped only when both the token and the template are zero,
      // for example for a listener built with the default constructor.
      if (m_EventListenerToken != 0 || m_SecureDeviceAssociationTemplate != System.IntPtr.Zero)
      {
        NetworkingManagerPlugin.NetworkingManager_CreateAssociationIncomingEvent_Dispose(m_EventListenerToken, m_SecureDeviceAssociationTemplate);
      }
      // Resetting both fields makes a second Dispose skip the native call.
      m_EventListenerToken = 0;
      m_SecureDeviceAssociationTemplate = System.IntPtr.Zero;
      // The handle is freed only after the native unregister call.
      FreeHandle();
    }

    public static SecureTunnelListener GetMyObject(System.IntPtr handlePtr)
    {
      System.Runtime.InteropServices.GCHandle handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(handlePtr);
      return handle.Target as SecureTunnelListener;
    }

    public System.IntPtr GetHandle()
    {
      // Takes m_Handle by ref so the helper can set up and store the handle whose pointer is
      // returned.
      return UnityAOT.GCSys<SecureTunnelListener>.SetupHandle(ref m_Handle, this);
    }

    private void FreeHandle()
    {
      UnityAOT.GCSys<SecureTunnelListener>.FreeHandle(ref m_Handle);
    }

  }

} // Multiplayer

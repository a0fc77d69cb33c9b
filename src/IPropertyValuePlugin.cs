/*
 * Declares the StdCall entry points in the "Multiplayer" native library that IPropertyValue calls,
 * one for each of its getters, each taking the native object pointer as self. Most return types
 * are marshaled directly. The boolean getter is marshaled as a single byte, the scalar check
 * returns a plain Int32, and the string getter returns a raw pointer that the managed side
 * converts.
 */
using System;
using UnityPlugin;

namespace Multiplayer
{
  public class IPropertyValuePlugin
  {
    /// <summary>
    /// Returns Int32 rather than Boolean; IPropertyValue.IsNumericScalar treats only the value 1 as
    /// true.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "IPropertyValue_IsNumericScalar", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.Int32 IPropertyValue_IsNumericScalar(System.IntPtr self);
    /// <summary>
    /// Raw numeric type code; IPropertyValue.Type casts it to PropertyType.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "IPropertyValue_Type", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.UInt32 IPropertyValue_Type(System.IntPtr self);
    /// <summary>
    /// U1 makes the return value a single byte, where zero is false and any nonzero byte is true;
    /// without it the default Boolean marshaling would read a four-byte value.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "IPropertyValue_GetBoolean", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public static extern System.Boolean IPropertyValue_GetBoolean(System.IntPtr self);
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "IPropertyValue_GetChar16", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.Char IPropertyValue_GetChar16(System.IntPtr self);
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "IPropertyValue_GetDouble", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.Double IPropertyValue_GetDouble(System.IntPtr self);
    /// <summary>
    /// Guid is returned as a struct by value, so the native side has to return the same 16-byte
    /// layout as the managed struct.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "IPropertyValue_GetGuid", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.Guid IPropertyValue_GetGuid(System.IntPtr self);
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "IPropertyValue_GetInt16", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.Int16 IPropertyValue_GetInt16(System.IntPtr self);
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "IPropertyValue_GetInt32", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.Int32 IPropertyValue_GetInt32(System.IntPtr self);
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "IPropertyValue_GetInt64", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.Int64 IPropertyValue_GetInt64(System.IntPtr self);
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "IPropertyValue_GetSingle", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.Single IPropertyValue_GetSingle(System.IntPtr self);
    /// <summary>
    /// Returns a native string pointer, not a managed string; IPropertyValue.GetString converts it
    /// through Utils.MarshalString.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "IPropertyValue_GetString", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.IntPtr IPropertyValue_GetString(System.IntPtr self);
    /// <summary>
    /// TimeSpan is returned as a struct by value, so the native result has to match its layout: one
    /// 64-bit tick count.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "IPropertyValue_GetTimeSpan", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.TimeSpan IPropertyValue_GetTimeSpan(System.IntPtr self);
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "IPropertyValue_GetUInt16", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.UInt16 IPropertyValue_GetUInt16(System.IntPtr self);
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "IPropertyValue_GetUInt32", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.UInt32 IPropertyValue_GetUInt32(System.IntPtr self);
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "IPropertyValue_GetUInt64", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.UInt64 IPropertyValue_GetUInt64(System.IntPtr self);
    /// <summary>
    /// The export's UInt8 maps to System.Byte.
    /// </summary>
    [System.Runtime.InteropServices.DllImport("Multiplayer", EntryPoint = "IPropertyValue_GetUInt8", CallingConvention = System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern System.Byte IPropertyValue_GetUInt8(System.IntPtr self);
  }

} // Multiplayer

// Stand-in for Core Audio's device enumerator: there is no audio device and no Core Audio here.
// Clients register in one list for the whole process; SetDeviceState plays the device's part.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public struct IMMNotificationClient
{
    public IntPtr OnDeviceStateChanged;
}

public unsafe delegate int OnDeviceStateChangedCallback(IMMNotificationClient* client, [MarshalAs(UnmanagedType.LPWStr)] string device_id, uint new_state);

public unsafe class MMDeviceEnumerator
{
    private static readonly List<IntPtr> s_Clients = new List<IntPtr>();

    public int RegisterEndpointNotificationCallback(IMMNotificationClient* client)
    {
        lock (s_Clients)
            s_Clients.Add((IntPtr)client);
        return 0;
    }

    public int UnregisterEndpointNotificationCallback(IMMNotificationClient* client)
    {
        lock (s_Clients)
            s_Clients.Remove((IntPtr)client);
        return 0;
    }

    // Calls the slot of every registered client; the list stays locked meanwhile, so once
    // Unregister has returned its client is called no more.
    public static void SetDeviceState(string device_id, uint new_state)
    {
        lock (s_Clients)
            foreach (IntPtr client in s_Clients)
                Marshal.GetDelegateForFunctionPointer<OnDeviceStateChangedCallback>(((IMMNotificationClient*)client)->OnDeviceStateChanged)((IMMNotificationClient*)client, device_id, new_state);
    }
}

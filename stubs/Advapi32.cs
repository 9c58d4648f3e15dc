// Stand-in for advapi32's registry change notification, which Mono lacks. It works over Mono's
// file-backed registry: HKEY_LOCAL_MACHINE is the folder LocalMachine of Mono's machine store, one
// folder a key, names in lower case, values in values.xml; a FileSystemWatcher sees the changes.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;

public static unsafe class Advapi32
{
    public static readonly IntPtr HKEY_LOCAL_MACHINE = new IntPtr(unchecked((int)0x80000002));

    private class Key
    {
        public string m_Folder;
        public FileSystemWatcher m_Watcher;
        public EventWaitHandle m_Event; // set at the next change, then dropped
        private DateTime m_LastEvent;

        public void OnChange(object sender, FileSystemEventArgs e)
        {
            // One write of values.xml raises several events; those within 100 ms of another are one change.
            bool same_change = DateTime.UtcNow - m_LastEvent < TimeSpan.FromMilliseconds(100);
            m_LastEvent = DateTime.UtcNow;
            if (same_change)
                return;
            EventWaitHandle hEvent = Interlocked.Exchange(ref m_Event, null);
            if (hEvent != null)
                hEvent.Set();
        }
    }

    // HKEY_LOCAL_MACHINE is the only root; 2 is ERROR_FILE_NOT_FOUND.
    public static int RegOpenKeyExW(IntPtr hKey, char* lpSubKey, int ulOptions, int samDesired, out IntPtr phkResult)
    {
        string folder = Path.Combine(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH")
            ?? Path.Combine(Path.GetDirectoryName(RuntimeEnvironment.SystemConfigurationFile), "..", "registry"), "LocalMachine");
        foreach (string name in new string(lpSubKey).Split(new char[] { '\\' }, StringSplitOptions.RemoveEmptyEntries))
            folder = Path.Combine(folder, name.ToLowerInvariant());
        phkResult = IntPtr.Zero;
        if (!Directory.Exists(folder))
            return 2;
        phkResult = GCHandle.ToIntPtr(GCHandle.Alloc(new Key { m_Folder = folder }));
        return 0;
    }

    public static int RegNotifyChangeKeyValue(IntPtr hKey, bool bWatchSubtree, int dwNotifyFilter, EventWaitHandle hEvent, bool fAsynchronous)
    {
        Key key = (Key)GCHandle.FromIntPtr(hKey).Target;
        key.m_Event = hEvent;
        if (key.m_Watcher == null)
        {
            key.m_Watcher = new FileSystemWatcher(key.m_Folder);
            key.m_Watcher.IncludeSubdirectories = bWatchSubtree;
            key.m_Watcher.Changed += key.OnChange;
            key.m_Watcher.Created += key.OnChange;
            key.m_Watcher.Deleted += key.OnChange;
            key.m_Watcher.EnableRaisingEvents = true;
        }
        return 0;
    }

    public static int RegCloseKey(IntPtr hKey)
    {
        GCHandle handle = GCHandle.FromIntPtr(hKey);
        Key key = (Key)handle.Target;
        if (key.m_Watcher != null)
            key.m_Watcher.Dispose();
        handle.Free();
        return 0;
    }
}

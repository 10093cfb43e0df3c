// Stand-in for the Cyclone programmer's control SDK (cyclone_control_api), which is not available
// here. It has only the members the program calls and keeps the image slots in memory across
// connections. Running an image programs nothing: it ends at once, with one error when the slot
// is empty.
using System;
using System.Collections.Generic;
using System.IO;

public static class cyclone_control_api
{
    private const UInt32 ERROR_NONE = 0;
    private const UInt32 ERROR_NO_IMAGE = 1;

    private static readonly Dictionary<uint, string> images = new Dictionary<uint, string>();
    private static readonly List<UInt32> errors = new List<UInt32>();
    private static UInt32 lastHandle = 0;

    public static string version()
    {
        return "stand-in";
    }

    public static void enumerateAllPorts()
    {
    }

    /// <summary>
    /// Returns a handle, or 0 when no port name is given.
    /// </summary>
    public static UInt32 connectToCyclone(string port)
    {
        if (string.IsNullOrEmpty(port))
        {
            return 0;
        }
        return ++lastHandle;
    }

    public static void disconnectFromAllCyclones()
    {
    }

    public static UInt32 countCycloneImages(UInt32 handle)
    {
        return (UInt32)images.Count;
    }

    public static void eraseCycloneImage(UInt32 handle, uint slot)
    {
        images.Remove(slot);
    }

    /// <summary>
    /// Returns 1 when the file was stored in the slot.
    /// </summary>
    public static UInt32 addCycloneImage(UInt32 handle, uint slot, bool replace, string file)
    {
        if (!File.Exists(file))
        {
            return 0;
        }
        images[slot] = file;
        return 1;
    }

    public static string getImageDescription(UInt32 handle, uint slot)
    {
        string file;
        return images.TryGetValue(slot, out file) ? Path.GetFileName(file) : "";
    }

    public static void startImageExecution(UInt32 handle, byte slot)
    {
        errors.Clear();
        if (!images.ContainsKey(slot))
        {
            errors.Add(ERROR_NO_IMAGE);
        }
    }

    /// <summary>
    /// Returns 0 when the execution has finished.
    /// </summary>
    public static UInt32 checkCycloneExecutionStatus(UInt32 handle)
    {
        return 0;
    }

    public static UInt32 getNumberOfErrors(UInt32 handle)
    {
        return (UInt32)errors.Count;
    }

    /// <summary>
    /// Returns the code of the numbered error, counted from 1, or 0 when there is none.
    /// </summary>
    public static UInt32 getErrorCode(UInt32 handle, uint errorNumber)
    {
        if (errorNumber < 1 || errorNumber > errors.Count)
        {
            return ERROR_NONE;
        }
        return errors[(int)errorNumber - 1];
    }
}

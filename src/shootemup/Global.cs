/*
 * Holds the save device and the names used to save and load files.
 */
using System;
using Microsoft.Xna.Framework;
using EasyStorage;

namespace shootemup
{
    public class Global
    {
        
        public static IAsyncSaveDevice SaveDevice;
        
        public static String fileName_options = "Reflection";
        public static String containerName = "ReflectionSave";
    }
}

// Stand-in for the NatShare plugin's gallery save: the camera roll is a CameraRoll folder in
// persistentDataPath.
using System;
using System.IO;
using UnityEngine;

namespace NatShareU
{
    public static class NatShare
    {
        public static bool SaveToCameraRoll(string path)
        {
            if (!File.Exists(path))
            {
                return false;
            }
            string roll = Directory.CreateDirectory(Path.Combine(Application.persistentDataPath, "CameraRoll")).FullName;
            string saved = Path.Combine(roll, Path.GetFileName(path));
            File.Copy(path, saved, true);
            Console.WriteLine("saved to camera roll " + saved);
            return true;
        }
    }
}

/*
 * Gives the folder that holds the face-tracking data files. In the Windows or macOS editor it
 * returns the project's Resources folder as it is. On Android or iPhone it first copies the
 * bundled TextAssets into persistentDataPath and then returns that path. Each copy step returns
 * early if its target already exists, so files are written on the first run only. Predictor
 * follows the same pattern, but GetDataPath does not call it.
 */
using UnityEngine;
using System.IO;

public class WarpLoader
{
    private readonly string dirClassifiers = "/classifiers";
    private readonly string classifierFrontal = "classifiers/haarcascade_frontalface";
    private readonly string landmarks = "landmarks";
    private readonly string dirModel = "/model";
    private readonly string model = "model";
    private readonly string dirValidation = "/detection_validation";
    private readonly string dirPatch = "/patch_experts";
    private readonly string dirPdms = "/pdms";
    private readonly string file_detectionValidator = "validator_general_68";
    private readonly string[] file_Model = new string[] { "clnf_general", "main_clnf_general" };
    private readonly string[] file_modelPatch = new string[] { "ccnf_patches_0.25_general", "ccnf_patches_0.35_general" };
    private readonly string file_modelPdm = "In-the-wild_aligned_PDM_68";
    private readonly string resourcesPath = "/Resources";

    public WarpLoader()
    {
    }

    public string GetDataPath()
    {
        // On any platform other than the four checked here, this value is returned unchanged.
        string path = string.Empty;
        if (Environment.Current == Environment.EDITOR_WIN || Environment.Current == Environment.EDITOR_OSX)
        {
            path = Application.dataPath + this.resourcesPath;
        }
        else if (Environment.Current == Environment.ANDROID || Environment.Current == Environment.IPHONE)
        {
            // Model must run before Validator, Patch and Pdm. Those three create subfolders of
            // /model, and Model skips all its copying once /model exists.
            Classifier();
            Model();
            Validator();
            Patch();
            Pdm();
            path = Application.persistentDataPath;
        }
        return path;
    }

    public void Predictor()
    {
        // This checks for the file itself rather than a folder, and writes landmarks.bytes
        // directly into persistentDataPath.
        string path = Application.persistentDataPath + "/" + landmarks + ".bytes";
        if (File.Exists(path))
            return;
        TextAsset asset = Resources.Load<TextAsset>(landmarks);
        File.WriteAllBytes(path, asset.bytes);
    }

    public void Classifier()
    {
        string dir = Application.persistentDataPath + dirClassifiers;
        if (Directory.Exists(dir))
            return;
        Directory.CreateDirectory(dir);
        TextAsset asset = Resources.Load<TextAsset>(classifierFrontal);
        // classifierFrontal already contains the "classifiers/" prefix, so the file lands inside
        // the folder created just above as classifiers/haarcascade_frontalface.xml.
        File.WriteAllBytes(Application.persistentDataPath + "/" + classifierFrontal + ".xml", asset.bytes);
    }

    public void Model()
    {
        string dir = Application.persistentDataPath + dirModel;
        if (Directory.Exists(dir))
            return;
        Directory.CreateDirectory(dir);
        for (int i = 0; i < file_Model.Length; i++)
        {
            // Resources paths carry no extension. For example, "model/clnf_general" is loaded and
            // written back as dir/clnf_general.txt.
            TextAsset asset = Resources.Load<TextAsset>(model + "/" + file_Model[i]);
            File.WriteAllBytes(dir + "/" + file_Model[i] + ".txt", asset.bytes);
        }
    }

    private void Validator()
    {
        string dir = Application.persistentDataPath + dirModel + dirValidation;
        if (Directory.Exists(dir))
            return;
        TextAsset asset = Resources.Load<TextAsset>(model + dirValidation + "/" + file_detectionValidator);
        Directory.CreateDirectory(dir);
        File.WriteAllBytes(dir + "/" + file_detectionValidator + ".txt", asset.bytes);
    }

    private void Patch()
    {
        string dir = Application.persistentDataPath + dirModel + dirPatch;
        if (Directory.Exists(dir))
            return;
        Directory.CreateDirectory(dir);
        for (int i = 0; i < file_modelPatch.Length; i++)
        {
            // For example, "model/patch_experts/ccnf_patches_0.25_general" becomes
            // persistentDataPath/model/patch_experts/ccnf_patches_0.25_general.txt.
            TextAsset asset = Resources.Load<TextAsset>(model + dirPatch + "/" + file_modelPatch[i]);
            File.WriteAllBytes(dir + "/" + file_modelPatch[i] + ".txt", asset.bytes);
        }
    }

    private void Pdm()
    {
        string dir = Application.persistentDataPath + dirModel + dirPdms;
        if (Directory.Exists(dir))
            return;
        Directory.CreateDirectory(dir);
        TextAsset asset = Resources.Load<TextAsset>(model + dirPdms + "/" + file_modelPdm);
        File.WriteAllBytes(dir + "/" + file_modelPdm + ".txt", asset.bytes);
    }
}

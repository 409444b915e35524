using UnityEngine;

/// <summary>
/// Scene 1: the loading screen, loading the scene MissionsManager asked for.
/// </summary>
public static class LoadingScene
{
    /// <summary>"Loading" (LoadController, ProgressScript) with its Percentage text and Progress bar.</summary>
    public static void Build()
    {
        GameObject go = Kit.Img("Loading", null, "loading_bg").gameObject;
        go.AddComponent<LoadController>();
        ProgressScript progress = go.AddComponent<ProgressScript>();
        progress.Percentage = Kit.Txt("Percentage", go, "0%");
        progress.Progress = Kit.Img("Progress", go, "progress_bar");
        progress.Progress.fillAmount = 0;
    }
}

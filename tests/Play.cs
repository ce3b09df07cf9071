using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Starts the example as the program does and drives it with typed commands.
/// </summary>
public static class Play
{
    public static Host Start(int seed, params string[] commands)
    {
        Input.SetAxis("Horizontal", 0f);
        Input.SetAxis("Vertical", 0f);
        VariousEffectsScene.m_gaph_scenesizefactor = 1f;
        Host host = new Host(seed);
        Run(host, commands);
        return host;
    }

    /// <summary>
    /// Loads a scene of the example, as a scene's own code would.
    /// </summary>
    public static Host Scene(int index, params string[] commands)
    {
        Host host = Start(7);
        SceneManager.LoadScene(index);
        Run(host, "wait 0.02");
        Run(host, commands);
        return host;
    }

    public static void Run(Host host, params string[] commands)
    {
        foreach (string command in commands)
            host.Run(command);
    }

    public static T Find<T>(string name) where T : Component => Engine.Live<T>().First(x => x.name == name);
}

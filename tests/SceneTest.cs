using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty scene. Objects are built as Unity loads a scene: a root GameObject
/// inactive, components added and wired, then activated.
/// </summary>
public abstract class SceneTest : IDisposable
{
    protected readonly List<string> logs = new List<string>();

    protected SceneTest()
    {
        // Engine state is shared between tests, so it is emptied before each test and again after
        // it.
        Player.Clear();
        Application.logMessageReceived += OnLog;
    }

    public void Dispose()
    {
        // A handler left subscribed would keep filling the list of a finished test.
        Application.logMessageReceived -= OnLog;
        Player.Clear();
    }

    private void OnLog(string condition, string stackTrace, LogType type)
    {
        logs.Add(condition);
    }

    /// <summary>A new GameObject holding T: inactive at the root, active under a parent.</summary>
    protected static T Add<T>(string name = null, Component parent = null) where T : Component
    {
        var go = new GameObject(name ?? typeof(T).Name);
        // Root objects stay inactive until Activate, so Awake and OnEnable see fields already
        // wired.
        if (parent == null)
            go.SetActive(false);
        else
            go.transform.parent = parent.transform;
        return go.AddComponent<T>();
    }

    protected static void Activate(params Component[] components)
    {
        foreach (var component in components)
            component.gameObject.SetActive(true);
    }
}

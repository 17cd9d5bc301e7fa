// Starts the scene as the example host builds it, with its own data path and server state, and drives it as a player would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class SceneTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "hubtest-" + Guid.NewGuid().ToString("N"));
    private HttpListener listener;
    // the fields of each form posted to the test's web server
    protected readonly List<string> posted = new List<string>();

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("HUB_DATA_PATH", dataPath);
        foreach (string name in new[] { "HUB_SERVER_STATE", "HUB_OFFLINE", "HUB_APP_VERSION", "HUB_AD_ID", "HUB_SCREEN", "HUB_GOOGLE_USER" })
            Environment.SetEnvironmentVariable(name, null);
        StartWebServer();
    }

    // a web server on this machine: every GET answers a 4x3 PNG, every POST is kept
    private void StartWebServer()
    {
        // a free port below the machine's range for outgoing connections
        int port;
        while (true)
        {
            port = 10000 + new System.Random().Next(20000);
            listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            try { listener.Start(); break; } catch (HttpListenerException) { }
        }
        Environment.SetEnvironmentVariable("HUB_HTTP_BASE", "http://127.0.0.1:" + port);
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); } catch (Exception) { return; }
                if (context.Request.HttpMethod == "POST")
                    lock (posted)
                        posted.Add(new StreamReader(context.Request.InputStream).ReadToEnd());
                byte[] png = Png(4, 3);
                context.Response.OutputStream.Write(png, 0, png.Length);
                context.Response.Close();
            }
        }) { IsBackground = true }.Start();
    }

    protected static byte[] Png(int width, int height)
    {
        byte[] png = new byte[33];
        new byte[] { 137, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82 }.CopyTo(png, 0);
        png[19] = (byte)width;
        png[23] = (byte)height;
        return png;
    }

    // a start of the app on this test's data: builds the scene and runs its first frames
    protected void Start()
    {
        EngineHost.Reset();
        foreach (FieldInfo field in typeof(PlayfabDataStore).GetFields(BindingFlags.Static | BindingFlags.Public))
            field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        // a new process would start with no handlers on the scripts' static events
        foreach (Type type in typeof(UIController).Assembly.GetTypes())
            foreach (EventInfo staticEvent in type.GetEvents(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                type.GetField(staticEvent.Name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        SceneBuilder.Build();
        EngineHost.RunFor(Host.CommandSeconds);
    }

    // the first start: accepts the terms and waits for the loading to end
    protected void StartAndLogIn()
    {
        Start();
        Do("TOS ToggleButtonPress");
        Do("UIController TOSAcceptButtonPress");
        WaitLoaded();
    }

    protected void WaitLoaded()
    {
        Assert.True(EngineHost.RunUntil(() => Host.Find("LoadingCanvas") == null && PlayfabLoginManager.instance.isIconBannerDownloadCoroutineFinished, 30f), "loading did not end");
        EngineHost.RunFor(2f);
    }

    protected static string Do(string command)
    {
        return Host.Execute(command);
    }

    protected static GameObject Find(string name)
    {
        return Host.Find(name);
    }

    protected static string TextOf(string name)
    {
        return Find(name).GetComponent<Text>().text;
    }

    // edits the server's state file (made from the sample on first use) before a start
    protected void EditState(Func<string, string> edit)
    {
        string path = Path.Combine(dataPath, "server-state.json");
        Directory.CreateDirectory(dataPath);
        if (!File.Exists(path))
            File.Copy(Path.Combine(AppContext.BaseDirectory, "sample-state.json"), path);
        File.WriteAllText(path, edit(File.ReadAllText(path)));
    }

    public void Dispose()
    {
        EngineHost.Reset();
        listener.Stop();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}

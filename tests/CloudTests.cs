using System;
using UnityEngine;
using Xunit;
using SelvaTec.Service;

public class CloudTests : GameTest
{
    [Fact]
    public void Dbg()
    {
        StartAt("Title");
        Run("wait 1");
        GameServiceManager.Instance.OnLoadErrorEvent += () => Console.WriteLine("ERR " + Environment.StackTrace);
        Run("send TitleDirector OnLoad", "wait 0.5");
    }
}

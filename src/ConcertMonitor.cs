using System;
using UnityEngine;

public class ConcertMonitor : MonoBehaviour
{
    public void WriteCommand(string title, string body) { throw new NotImplementedException(); }
    public void StartLoading(int steps) { throw new NotImplementedException(); }
    public void StopLoading() { throw new NotImplementedException(); }
}

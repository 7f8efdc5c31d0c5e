using System;

public class ScoreboardElevator : Stage
{
    public void ShowScores() { throw new NotImplementedException(); }
}

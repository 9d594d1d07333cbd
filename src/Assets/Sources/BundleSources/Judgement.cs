public static class Judgement
{
    /// <summary>
    /// 마지막 플레이의 결과 (게임 씬에서 채웁니다)
    /// </summary>
    public static HighScoreData result = new HighScoreData();
}

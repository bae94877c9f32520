public enum StageRule
{
    /// <summary>
    /// Being zero, Normal is also the default value of any unset StageRule.
    /// </summary>
    Normal = 0,     // NOのルール
    SideMoveSpeedDown,
    SideMoveSpeedUp,
    OneSideVanish,    // 定期的に障害物の左右どちらかが消える ex.ランダムに消したりで
    Reverse,    // 左右の操作が反対になる
}

namespace WJMAX.Version
{
    public static class VersionBundle
    {
        /// <summary>
        /// 이번 음악 버전: 이 버전의 곡이 "신규" 카테고리에 들어갑니다.
        /// </summary>
        public const float musicVersion = 1.1f;
    }
}

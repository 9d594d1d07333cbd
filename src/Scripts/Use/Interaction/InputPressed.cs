/*
 * Gives at most one KeyCode per call: a new press returns its key at once, and a held key returns
 * again after REPEAT_DELAY, then every REPEAT_TIME. One static timer serves all keys and both
 * public methods, so held keys polled in separate calls share one countdown. In each call, the
 * first listed key that is down or held decides the result.
 */
using UnityEngine;

namespace WJCS.Interaction
{
    /// <summary>
    /// 키를 누른 순간과, 누르고 있는 동안의 반복 입력
    /// </summary>
    public static class InputPressed
    {
        private const float REPEAT_DELAY = 0.35f;
        private const float REPEAT_TIME = 0.05f;

        private static float timer;

        public static KeyCode UpdateArrow(bool isVertical)
        {
            return isVertical ? Pressed(KeyCode.UpArrow, KeyCode.DownArrow) : Pressed(KeyCode.LeftArrow, KeyCode.RightArrow);
        }

        public static KeyCode UpdateSpeed()
        {
            return Pressed(KeyCode.Alpha1, KeyCode.Alpha2);
        }

        private static KeyCode Pressed(params KeyCode[] keys)
        {
            foreach (KeyCode key in keys)
            {
                if (Input.GetKeyDown(key))
                {
                    timer = REPEAT_DELAY;
                    return key;
                }

                if (Input.GetKey(key))
                {
                    // At 60 frames a second, the delay lasts about 21 held frames, and after that
                    // a repeat comes about every third frame.
                    timer -= Time.deltaTime;
                    if (timer > 0f)
                        return KeyCode.None;

                    timer = REPEAT_TIME;
                    return key;
                }
            }

            return KeyCode.None;
        }
    }
}

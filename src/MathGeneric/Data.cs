/*
 * Static math helpers: a percentage, the average position of points on the XZ plane, the frame
 * rate from the last frame time and a tolerance test.
 */
using UnityEngine;

namespace MathGeneric
{
    public class Data
    {
        public static float Calc_Percent(float Total, float Current)
        {
            // Total 200 and Current 50 give 25.
            return ((Current * 100) / Total);
        }

        public static Vector3 Calc_Middle(Vector3[] Position)
        {
            float x = 0f;
            float z = 0f;

            for (int i = 0; i < Position.Length; i++)
            {
                x += Position[i].x;
                z += Position[i].z;
            }

            x = x / Position.Length;
            z = z / Position.Length;
            
            // Height comes from the first point only, not from the average.
            return new Vector3(x, Position[0].y, z);
        }

        public static float GetFps()
        {
            return (1 / Time.deltaTime);
        }

        public static bool IsNear(float MyValue, float MyCompare, float Marge)
        {
            // Bounds are exclusive: IsNear(5, 4, 1) is false.
            if(MyValue < MyCompare + Marge && MyValue > MyCompare - Marge)
            {
                return true;
            }

            return false;
        }
    }
}

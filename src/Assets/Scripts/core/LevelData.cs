/*
 * Holds one level's settings: a three-star time fixed when the object is built, and weather,
 * lightning and darkness values that can still be changed afterwards, on top of whatever
 * VariablesList provides.
 */
using ni.utils.calc;
using ni.utils.str;

namespace ni.core
{
    public class LevelData : VariablesList
    {
        public LevelData(int threeStarsLevelTime)
        {
            ThreeStarsLevelTime = threeStarsLevelTime;
        } 

        /// <summary>
        /// Get-only, so the constructor is the only place this value is assigned.
        /// </summary>
        public int ThreeStarsLevelTime { get; }

        public string Weather { get; set; }

        public string WeatherAnimator { get; set; }

        public string WeatherSequence { get; set; }

        public float WeatherStartSizeX { get; set; }

        public float WeatherStartSizeY { get; set; }
        
        public float WeatherParticleAngle { get; set; }
 
        public float WeatherAngle { get; set; }

        public float WeatherIntensity { get; set;  }

        public float WeatherSpeed { get; set; }
        
        public bool IsLightning { get; set; } // молния
        
        public bool IsDarkness { get; set; } // затемнение

        /// <summary>
        /// Set separately from IsDarkness; nothing in this class links the two.
        /// </summary>
        public float DarknessAlpha { get; set; } // непрозрачность
         
    }
}

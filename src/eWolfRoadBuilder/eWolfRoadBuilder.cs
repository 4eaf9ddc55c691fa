/*
 * Holds two serializable option classes: lightmap-baking settings with default angle, margin and
 * error values, and a material paired with a FrequencyRate choice.
 */
namespace eWolfRoadBuilder
{
    using System;
    using UnityEngine;

    [Serializable]
    public class LightingOptions
    {
        public bool BakedLighting;
        public float HardAngle = 88f;
        public float PackMargin = 4f;
        public float AngleError = 8f;
        public float AreaError = 15f;
    }

    [Serializable]
    public class MaterialFrequency
    {
        public MaterialFrequency.FrequencyRate Frequency;
        public Material Material;

        public enum FrequencyRate
        {
            MainTexture,
            OncePerRoad,
            Randon50Percent,
            Randon25Percent,
            MiddleOfRoad
        }
    }
}

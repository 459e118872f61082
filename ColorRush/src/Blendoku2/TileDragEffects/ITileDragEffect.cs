/*
 * Defines the contract for a stroke effect: an implementation is set up once with Initialize, then
 * moved by Update with the stroke's start and end points, tinted with SetColor, switched on or off
 * with SetActive and torn down with Clear. Several setters serve only some effect kinds, as their
 * comments mark, and the width scale can be read back with GetWidthScale.
 */
namespace Blendoku2.TileDragEffects
{
    using UnityEngine;


    public interface ITileDragEffect
    {
        bool IsActive
        {
            get;
        }

        //Initial setup for the stroke
        void Initialize(Transform parentTransform, Material newMaterialSource, int subdivX, int subdivY, LayerMask layer);

        //Cleanup stroke
        void Clear();

        //(De)activate this drag-effect
        void SetActive(bool activeValue);

        //Color of the stroke
        void SetColor(Color color);

        //Set the stroke start and end position
        void Update(Vector3 start, Vector3 end);

        // CrossHatch Effect
        void SetMinMaxScale(float minScale, float maxScale);

        // Square Effect
        void SetScaleOffset(float scaleOffset);

        // CrossHatch Effect
        void SetScaleFactor(float scaleFactor);

        // Make the uvs scale with the stroke length
        void SetScaleUVs(bool scaleOn);

        // Set the Scale for the line width
        void SetWidthScale(float widthScale);

        // Get the Scale for the line width
        float GetWidthScale();

        // Set the width of the effect over the length of the stroke
        void SetCurveStart(AnimationCurve curveStart);
        void SetCurveEnd(AnimationCurve curveEnd);
    }
}

using UnityEngine;
using DG.Tweening;

//--------------------------------------------------------------
// ExpandableSlicedVisuals.cs
// 
// This file is a standard Nine Slice Visuals ( top section, center section, and bottom section )
//
// How does it Work? --
// - This class has a direct relationship between the top and bottom sections to the center, and makes sure
//   the top and bottom of the visuals are always contained an equidistant from each other from the center scales.
// - This was made for motion indicator bar, but modified with local calculated variables for readability in a
//   standalone visual
//--------------------------------------------------------------
public class ExpandableSlicedVisuals : MonoBehaviour {

    /// <summary>
    /// Each slice keeps its own center, top and bottom anchors so gaps between neighbouring slices
    /// can be measured in world space.
    /// </summary>
    [System.Serializable]
    public class Slice{
        public Transform m_CenterAnchor = null;
        public Transform m_TopAnchor = null;
        public Transform m_BottomAnchor = null;
        public Renderer m_Renderer  = null; //for show/hide

        public float Height{
            // Absolute value, so the anchor order along y does not matter.
            get { return Mathf.Abs(m_TopAnchor.position.y - m_BottomAnchor.position.y); }
        }
    }

    [SerializeField] protected Slice m_CenterSlice = null;
    [SerializeField] protected Slice m_TopSlice = null;
    [SerializeField] protected Slice m_BottomSlice = null;

    //enables relative scaling to not interfer with TopSlice and BottomSlices Scaling
    protected float m_CenterSliceScaleOverSize;
    protected static readonly Vector3 UP_VECTOR = Vector3.up;

    public float Height{
        get { return Mathf.Abs(m_TopSlice.m_TopAnchor.position.y - m_BottomSlice.m_BottomAnchor.position.y); }
    }

    public float HeightExtent{
        get { return this.Height * 0.5f; }
    }


    /// <summary>
    /// Must run before scaling code that reads m_CenterSliceScaleOverSize; it divides by the center
    /// slice height, so a zero-height slice gives infinity or NaN.
    /// </summary>
    public void Init(){
        //calculate the scaleOverSize for scaling purposes
        m_CenterSliceScaleOverSize = m_CenterSlice.m_CenterAnchor.localScale.y / m_CenterSlice.Height;
    }

    /// <summary>
    /// SetRelative adds the multiplier to the current y scale, so 0.5 turns a scale of 1 into 1.5,
    /// not double.
    /// </summary>
    public void ScaleBy( float multiplier , float duration){
        //tween the scaling
        m_CenterSlice.m_CenterAnchor.DOScaleY(multiplier, duration).SetRelative().OnUpdate(
            () =>   {
                //after tweening the scale, re position the top and bottom to maintain the bounds
                var topToCenterGap    = m_CenterSlice.m_TopAnchor.position - m_TopSlice.m_BottomAnchor.position;
                // Gaps are recomputed every tween update, so the top and bottom slices follow the
                // center edges each frame.
                var bottomToCenterGap = m_CenterSlice.m_BottomAnchor.position - m_BottomSlice.m_TopAnchor.position;

                // Moving each outer slice by its gap lines its inner edge up with the center
                // slice's outer edge.
                m_TopSlice.m_CenterAnchor.transform.position += topToCenterGap;
                m_BottomSlice.m_CenterAnchor.transform.position += bottomToCenterGap;
            }
        );
    }

    public void ScaleToRatio( float ratio ){
        var currentHeight = this.Height;
        var desiredHeight = currentHeight * ratio;
    }
}

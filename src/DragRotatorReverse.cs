using System;
using UnityEngine;
//this version is for adding gravity and rotation to the object when draged with mouse.
/// A component you attach to a GameObject to make it twist back and forth like it's
/// hanging on a spring.  Moving the object makes it sway.  This is best for objects
/// hanging or on a stick.
public class DragRotatorReverse : MonoBehaviour
{
    public DragRotatorInfo m_info;

    float m_pitchDegX;
    float m_pitchDegY;
    float m_rollDeg;

    float m_pitchVel;
    float m_pitchVelY;
    float m_rollVel;

    Vector3 m_prevPos;
    Vector3 m_originalAngles;

    void Awake()
    {
        m_prevPos = transform.position;
        m_originalAngles = new Vector3(0f, 0f, 0f);
        
        // Clears sway state but leaves the scene's rotation alone, unlike Reset.
        ResetNoRot();
    }

    /// <summary>
    /// m_info must be assigned before the first Update.
    /// </summary>
    void Update()
    {
        var newPos = transform.position;
        var posDelta = newPos - m_prevPos;
        // Movements under 0.01 units per frame add no sway, though the decay below still runs.
        if (posDelta.sqrMagnitude > 0.0001f)
        {
            m_pitchDegX += posDelta.x * m_info.m_PitchInfo.m_ForceMultiplier;
            m_pitchDegY += posDelta.y * m_info.m_PitchInfo.m_ForceMultiplier;
            // The weaker axis is divided by 5 on each moving frame, so the swing mostly follows
            // the dominant direction.
            if(Mathf.Abs(posDelta.x) > Mathf.Abs(posDelta.y))//this check is to rotate only in one axis
            {
                m_pitchDegY = m_pitchDegY / 5;
            }else if(Mathf.Abs(posDelta.y) > Mathf.Abs(posDelta.x))
            {
                m_pitchDegX = m_pitchDegX / 5;
            }
            m_pitchDegX = Mathf.Clamp(m_pitchDegX, m_info.m_PitchInfo.m_MinDegrees, m_info.m_PitchInfo.m_MaxDegrees);
            m_pitchDegY = Mathf.Clamp(m_pitchDegY, m_info.m_PitchInfo.m_MinDegrees, m_info.m_PitchInfo.m_MaxDegrees);

            // Roll leans against horizontal motion.
            m_rollDeg -= posDelta.x * m_info.m_RollInfo.m_ForceMultiplier;

            m_rollDeg = Mathf.Clamp(m_rollDeg, m_info.m_RollInfo.m_MinDegrees, m_info.m_RollInfo.m_MaxDegrees);
        }

        // Simulate attempts to go back to the neutral rotation.
        m_pitchDegX = Mathf.SmoothDamp(m_pitchDegX, 0f, ref m_pitchVel, m_info.m_PitchInfo.m_RestSeconds * 0.1f);
        // Smoothing time is a tenth of RestSeconds: 2 s settles in about 0.2 s.
        m_pitchDegY = Mathf.SmoothDamp(m_pitchDegY, 0f, ref m_pitchVelY, m_info.m_PitchInfo.m_RestSeconds * 0.1f);
        m_rollDeg = Mathf.SmoothDamp(m_rollDeg, 0f, ref m_rollVel, m_info.m_RollInfo.m_RestSeconds * 0.1f);

        // Can you feel it?  Feel the gravity...
        transform.localRotation = Quaternion.Euler(
            this.m_originalAngles.x + m_pitchDegY, 
            this.m_originalAngles.y - m_pitchDegX, 
            this.m_originalAngles.z + m_rollDeg);

        m_prevPos = newPos;
    }

    /// Get the currently configured rotation infl
    public DragRotatorInfo GetInfo()
    {
        return m_info;
    }

    /// Set the rotation info.
    public void SetInfo(DragRotatorInfo info)
    {
        m_info = info;
    }

    // Reset rotational state to neutral.
    public void Reset() 
    {
        m_prevPos = transform.position;
        transform.localRotation = Quaternion.Euler(this.m_originalAngles);
        m_rollDeg = 0f;
        m_rollVel = 0f;
        m_pitchDegX = 0f;
        m_pitchDegY = 0f;
        m_pitchVel = 0f;
        m_pitchVelY = 0f;
    }

    void ResetNoRot()
    {
        m_prevPos = transform.position;
        m_rollDeg = 0f;
        m_rollVel = 0f;
        m_pitchDegX = 0f;
        m_pitchDegY = 0f;
        m_pitchVel = 0f;
        m_pitchVelY = 0f;
    }
}

/// Serializable drag rotation info.
[Serializable]
public class DragRotatorInfo : MonoBehaviour
{
    public DragRotatorAxisInfo m_PitchInfo;
    public DragRotatorAxisInfo m_RollInfo;
}

/// Serializable drag rotation axis info.
[Serializable]
public class DragRotatorAxisInfo : MonoBehaviour
{
    /// How much to multiply the mouse's velocity.
    public float m_ForceMultiplier;

    /// The minimum number of degrees to allow.
    public float m_MinDegrees;

    /// The maximum number of degrees to allow.
    public float m_MaxDegrees;

    /// The number of seconds to atempt to get back to neutral. 
    public float m_RestSeconds;
}

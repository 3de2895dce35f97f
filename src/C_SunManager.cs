/*
 * Runs a day-night cycle from an hour clock, TIME, that Update advances and wraps at 24. The clock
 * places a sun sphere and a glow sphere on opposite sides of a circle that follows the alignment
 * tracker's z. It aims the directional light at whichever sphere is up and blends light, ambient,
 * fog, camera background and sky material colours from the inspector colours. Start sets the clock
 * to 6 and applies colours once, and Update moves the clock before positioning and colouring. A
 * separate astronomical path, SetPosition, computes solar angles into fields that
 * SetPosition2(theta, phi) and ComputeAttenuation then read.
 */
using System;
using UnityEngine;

public class C_SunManager : MonoBehaviour
{
    public Vector3 sunDirection = new Vector3();
    public Vector3 sunDirection2 = new Vector3();

    /// <summary>
    /// Set in Awake, so it holds whichever instance woke last.
    /// </summary>
    public static C_SunManager m_Instance { get; private set; }

    public GameObject m_pPlayer;
    public Color m_SunNoonColor;
    public Color m_SunDawnDuskColor;
    public Color m_SunMidnightColor;

    public Color m_AmbNoonColor;
    public Color m_AmbDawnDuskColor;
    public Color m_AmbMidnightColor;
    
    public Color m_FogNoonColor;
    public Color m_FogDawnDuskColor;
    public Color m_FogMidnightColor;
    
    public float m_CycleSpeed;
    public Color m_SunColor;
    public Color m_FogColor;
    public Color m_AmbColor;
    Vector3 m_vDirection = new Vector3();
    Vector3 m_vColor = new Vector3();
    float SolarAzimuth;
    float solarAltitude;
    public float m_FogDensity = 0.005f;
    public Vector3 sunPosition;
    float domeRadius;
    float m_fTheta;
    float m_fPhi;
    public float rayleighLevel;

    /// <summary>
    /// Clock in hours; Update keeps it within 0 to 24, and SetColor and SetPosition3 both read it.
    /// </summary>
    public float TIME;
    public bool m_Freeze;
    public GameObject m_pSkyMat;
    public GameObject m_pCamera;
    public float m_Sunangle = 0;
    public GameObject m_pSunSphere;
    public GameObject m_pSkyGlow; 
    public GameObject m_pLight;

    public Material m_pSunMat;
    public Material m_pMoonMat;
    public Color m_UnderWaterColor;

    public void Awake()
    {
        m_Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {

        domeRadius = 46125.0F;
        // At exactly 6 the colour blend falls in the 5 to 6 window with fraction 1, so the sun
        // starts black and ambient and fog start at their dawn and dusk colours.
        TIME = 6.0f;

        SetColor();

        RenderSettings.fogDensity = m_FogDensity;
    }

    /// <summary>
    /// Picks the first hour window that contains TIME and blends by the hour's fraction; for
    /// example, TIME 8.25 gives fraction 0.25, a quarter of the way from dawn and dusk to noon.
    /// Outside these windows, and for ambient and fog in the 6 to 7 and 17 to 18 windows, the
    /// colours keep their last values. The results are then pushed to the light, fog, camera and
    /// materials.
    /// </summary>
    public void SetColor()
    {
        float fTimeFraction = 0.0f;

        if(6.0f < TIME && TIME <= 7.0f)
        {
            fTimeFraction = TIME - 6.0f;
            m_SunColor = Color.Lerp(Color.black, m_SunDawnDuskColor, fTimeFraction);
        }
        else if(8.0f < TIME && TIME <= 9.0f)
        {
            fTimeFraction = TIME - 8.0f;
            m_SunColor = Color.Lerp(m_SunDawnDuskColor, m_SunNoonColor, fTimeFraction);
            m_AmbColor = Color.Lerp(m_AmbDawnDuskColor, m_AmbNoonColor, fTimeFraction);
            m_FogColor = Color.Lerp(m_FogDawnDuskColor, m_FogNoonColor, fTimeFraction);
        }

        else if(16.0f < TIME && TIME <= 17.0f)
        {
            fTimeFraction = TIME - 16.0f;
            m_SunColor = Color.Lerp(m_SunNoonColor, m_SunDawnDuskColor, fTimeFraction);
            m_AmbColor = Color.Lerp(m_AmbNoonColor, m_AmbDawnDuskColor, fTimeFraction);
            m_FogColor = Color.Lerp(m_FogNoonColor, m_FogDawnDuskColor, fTimeFraction);
        }

        else if(17.0f < TIME && TIME <= 18.0f)
        {
            fTimeFraction = TIME - 17.0f;
            m_SunColor = Color.Lerp(m_SunDawnDuskColor, Color.black, fTimeFraction);
        }

        else if(18.0f < TIME && TIME <= 19.0f)
        {
            fTimeFraction = TIME - 18.0f;
            m_SunColor = Color.Lerp(Color.black, m_SunMidnightColor, fTimeFraction);
            m_AmbColor = Color.Lerp(m_AmbDawnDuskColor, m_AmbMidnightColor, fTimeFraction);
            m_FogColor = Color.Lerp(m_FogDawnDuskColor, m_FogMidnightColor, fTimeFraction);
        }

        else if(5.0f < TIME && TIME <= 6.0f)
        {
            fTimeFraction = TIME - 5.0f;
            m_SunColor = Color.Lerp(m_SunMidnightColor, Color.black, fTimeFraction);
            m_AmbColor = Color.Lerp(m_AmbMidnightColor, m_AmbDawnDuskColor, fTimeFraction);
            m_FogColor = Color.Lerp(m_FogMidnightColor, m_FogDawnDuskColor, fTimeFraction);
        }

        m_pLight.GetComponent<Light>().color = m_SunColor;
        // Fog and camera background use alpha 0.7.
        m_FogColor.a = 0.7f;
        m_pCamera.GetComponent<Camera>().backgroundColor = m_FogColor;
        RenderSettings.fogColor = m_FogColor;
        RenderSettings.ambientLight = m_AmbColor;
        // Color is a struct, so this copy can take alpha 1 for the sun and glow materials without
        // changing the fog colour.
        Color fogColor2 = m_FogColor;
        m_pSkyMat.GetComponent<Renderer>().material.SetColor("_Color", m_AmbColor);
        fogColor2.a = 1.0f;
        m_pSunSphere.GetComponent<Renderer>().material.SetColor("_Color", fogColor2);
        m_pSkyGlow.GetComponent<Renderer>().material.SetColor("_Color", fogColor2);

    }

    // Update is called once per frame
    public void Update()
    {

        if (!m_Freeze)
        {
            // With m_CycleSpeed 1 the clock gains 0.1 hours per second, so one game hour takes 10
            // seconds and a full day 240 seconds.
            TIME += (0.1f * Time.deltaTime * m_CycleSpeed);
            // Only 24 is taken off per frame, so 24.3 becomes 0.3; a jump of more than 48 hours in
            // one frame would leave TIME above 24.
            if (TIME > 24.0F)
            {
                TIME -= 24.0f;
            }
        }

        // This runs even while frozen, so positions and colours still follow a TIME set from
        // outside.
        SetPosition3();
        SetColor();

    }
    public void SetPosition3()
    {
        float distSun = 4500.0f;
        // Hours become an angle over a full turn: 6 is a quarter turn, putting the sun at z +4500
        // and y 0 relative to the tracker, and 12 half a turn, putting it at y +4500.
        float RotationDegree = (TIME / 24.0f);
        RotationDegree *= (2.0f * Mathf.PI);
        Vector3 sunPos;
        // Only z is offset by the tracker; x stays at 500 and y is not offset.
        sunPos.x = 500.0f;
        sunPos.z = distSun * Mathf.Sin(RotationDegree);
        sunPos.y = -distSun * Mathf.Cos(RotationDegree);
        sunPos.z += (C_AlignmentTracker.m_Instance.transform.position.z);
        m_pSunSphere.transform.position = sunPos;

        Vector3 moonPos;
        moonPos.x = 500.0f;
        // Adding half a turn puts the glow sphere opposite the sun, so at TIME 12 the sun is at y
        // +4500 and the glow at y -4500.
        moonPos.z = distSun * Mathf.Sin(RotationDegree + Mathf.PI);
        moonPos.y = -distSun * Mathf.Cos(RotationDegree + Mathf.PI);
        moonPos.z += (C_AlignmentTracker.m_Instance.transform.position.z);
        m_pSkyGlow.transform.position = moonPos;

        Vector3 newRot = Vector3.zero;
        Vector3 resultant;
        // The light follows the sun for TIME in (6, 18] and the glow sphere otherwise.
        if (18.0f >= TIME && TIME > 6.0f)
        {
            resultant = sunPos - C_AlignmentTracker.m_Instance.transform.position;
        }
        else
        {
            resultant = moonPos - C_AlignmentTracker.m_Instance.transform.position;
        }

        // The angle of the sun or moon in the Y-Z plane, shifted back a quarter turn so the light
        // would point at it, converted to degrees, with 180 added so the light points back toward
        // the tracker rather than away.
        newRot.x = (float)Math.Atan2(resultant.z, resultant.y);
        newRot.x -= (1.570796f);
        newRot.x *= (180.0f / Mathf.PI);
        newRot.x += (180.0f);
        // For example, at TIME 12 with the tracker at the origin, the resultant is (500, 4500, 0),
        // which gives 0, then -90 degrees, then 90, a light pointing straight down. The z angle
        // stays fixed at 60.
        newRot.z = 60.0f;

        m_pLight.transform.eulerAngles = newRot;
    }

    /// <summary>
    /// Maps TIME to m_Sunangle between -100 and 100; for example, TIME 9 gives (9 - 6) / 6 = 0.5
    /// and an angle of -50. TIME exactly 0 matches no window and keeps the previous angle.
    /// </summary>
    public void SetPosition2()
    {
        float fAngle;
        float fRotDegree = 100.0f;

        if (6.0f < TIME && TIME <= 12.0f)
        {
            fAngle = TIME - 6.0f;
            fAngle /= (6.0f);

            m_Sunangle = Mathf.Lerp(-fRotDegree, 0, fAngle);
        }

        else if (12.0f < TIME && TIME <= 18.0f)
        {
            fAngle = TIME - 12.0f;
            fAngle /= (6.0f);

            m_Sunangle = Mathf.Lerp(0, fRotDegree, fAngle);
        }

        // This is a separate if rather than another else branch, so the evening and night windows
        // are tested even after a day window has matched.
        if (18.0f < TIME && TIME <= 24.0f)
        {
            fAngle = TIME - 18.0f;
            fAngle /= (6.0f);

            m_Sunangle = Mathf.Lerp(-fRotDegree, 0, fAngle);

        }
        else if (0.0f < TIME && TIME <= 6.0f)
        {
            fAngle = TIME;
            fAngle /= (6.0f);

            m_Sunangle = Mathf.Lerp(0, fRotDegree, fAngle);
        }

        float fDist = 5000.0f;
        float fWorldOffset = m_Sunangle;
        fWorldOffset /= 180.0f;
        fWorldOffset *= (Mathf.PI);
        // The values that stand are x 275, z 1000 plus 400, and y half of 5000 times the cosine of
        // the angle; for example, an angle of -50 degrees gives y of about 1607.
        sunPosition.z = 1000.0f;
        sunPosition.x = (fDist * Mathf.Sin(-fWorldOffset));
        sunPosition.y = (fDist * Mathf.Cos(-fWorldOffset)) / (2.0f);
        sunPosition.x = 275;
        sunPosition.z = (fDist * Mathf.Sin(-fWorldOffset));
        sunPosition.z = 1000.0f;
        sunPosition.y = (fDist * Mathf.Cos(-fWorldOffset)) / (2.0f);

        float distToSun = 400.0f;
        sunPosition.z += (distToSun);

        // The light is aimed from sunPosition toward (400, 0, 400), with yaw from x over z and
        // pitch from y over z.
        Vector3 rotationdirection = new Vector3(distToSun, 0.0f, distToSun);
        rotationdirection -= sunPosition;
        float rotationY = Mathf.Atan2(rotationdirection.x, rotationdirection.z);
        rotationY *= (180.0f / Mathf.PI);
        float rotationX = Mathf.Atan2(rotationdirection.y, rotationdirection.z);
        rotationX *= (-180.0f / Mathf.PI);


        m_pLight.transform.eulerAngles = new Vector3(rotationX, rotationY, 0.0f);

        // The sun sphere sits 1000 units behind the camera against the light's forward, and the
        // glow and the light itself sit 1200 units behind.
        Vector3 newPos = m_pCamera.transform.position;
        newPos -= (1000.0f * m_pLight.transform.forward);
        m_pSunSphere.transform.position = newPos;

        newPos -= (200.0f * m_pLight.transform.forward);
        m_pSkyGlow.transform.position = newPos;
        m_pLight.transform.position = newPos;
    }

    /// <summary>
    /// Uses a fixed day of 80, zero GMT and longitude, and a fixed latitude in radians. It stores
    /// azimuth and altitude in fields and passes the zenith angle theta and phi on to SetPosition2.
    /// </summary>
    public void SetPosition(float fTime)
    {
        float day = 80.0f;
        float GMT = 0.0f;
        float solarLongitude = 0.0f;
        // Adds two seasonal sine corrections to the given hour.
        float timeOfDay = fTime + 0.170f * Mathf.Sin((4 * Mathf.PI * (day - 80.0F)) / 373.0F) - 0.129F * Mathf.Sin((2 * Mathf.PI * (day - 8.0F)) / 355.0F) + 12.0F * (GMT - solarLongitude) / Mathf.PI;
        float solarDeclinationAngle = (0.4093f * Mathf.Sin((2 * Mathf.PI * (day - 81.0f)) / 368.0F));
        float solarLatitude = 0.87266463f;
        float sinLat = Mathf.Sin(solarLatitude);
        float cosLat = Mathf.Cos(solarLatitude);
        float sinAngle = Mathf.Sin(solarDeclinationAngle);
        float cosAngle = Mathf.Cos(solarDeclinationAngle);
        float sinPi12Timeofday = Mathf.Sin((Mathf.PI * timeOfDay) / 12.0F);
        float cosPi12Timeofday = Mathf.Cos((Mathf.PI * timeOfDay) / 12.0F);
        float theta = (Mathf.PI / 2.0F) - Mathf.Asin(sinLat * sinAngle - cosLat * cosAngle * cosPi12Timeofday);
        float phi = Mathf.Atan((-cosAngle * sinPi12Timeofday) / (cosLat * sinAngle - sinLat * cosAngle * cosPi12Timeofday));
        float v1 = -cosAngle * sinPi12Timeofday;
        float v2 = -(cosLat * sinAngle + sinLat * cosAngle * cosPi12Timeofday);
        SolarAzimuth = Mathf.Atan2(v1, v2);
        solarAltitude = Mathf.Asin(sinLat * sinAngle - cosLat * cosAngle * cosPi12Timeofday);

        SetPosition2(theta, phi);
    }

    /// <summary>
    /// Reads the SolarAzimuth and solarAltitude fields that SetPosition writes, so it only has
    /// current values when called from there.
    /// </summary>
    public void SetPosition2(float fTheta, float fPhi)
    {
        m_fTheta = fTheta;
        m_fPhi = fPhi;
        float cosTheta = Mathf.Cos(m_fTheta);
        float sinTheta = Mathf.Sin(m_fTheta);
        float cosPhi = Mathf.Cos(m_fPhi);
        float sinPhi = Mathf.Sin(m_fPhi);
        // Unit direction with y up, built from theta measured from the vertical; it is normalised
        // again below.
        m_vDirection = new Vector3(sinTheta * cosPhi, cosTheta, sinTheta * sinPhi);

        float azimuth = (2 * Mathf.PI - SolarAzimuth);
        sunDirection.x = domeRadius;
        sunDirection.y = azimuth;
        sunDirection.z = solarAltitude;
        // sunDirection is packed as radius, azimuth and altitude, the order sphericalToCartesian
        // expects.
        sunPosition = sphericalToCartesian(sunDirection);
        sunDirection2 = calcDirection(m_fTheta, azimuth);

        m_vDirection = Vector3.Normalize(m_vDirection);

        transform.LookAt(sunDirection2);
    }

    /**
     * Convert from spherical to Cartesian coordinates */
    public Vector3 calcDirection(float thetaSun, float phiSun)
    {
        Vector3 r;
        r = new Vector3();

        // The cosine of a quarter turn minus theta equals the sine of theta, so the result is
        // already unit length; theta 0 gives (0, 1, 0).
        r.x = Mathf.Cos(Mathf.PI / 2 - thetaSun) * Mathf.Cos(phiSun);
        r.y = Mathf.Sin(Mathf.PI / 2 - thetaSun);
        r.z = Mathf.Cos(Mathf.PI / 2 - thetaSun) * Mathf.Sin(phiSun);

        return r.normalized;
    }

    /**
     * Convert from spherical to Cartesian coordinates */
    public Vector3 sphericalToCartesian(Vector3 sunDir)
    {
        Vector3 r;
        r = new Vector3();

        // Here y is the altitude's sine times the radius, and x and z split the horizontal part by
        // azimuth; altitude 0 and azimuth 0 give (radius, 0, 0).
        r.y = sunDir.x * Mathf.Sin(sunDir.z);
        float tempVal = sunDir.x * Mathf.Cos(sunDir.z);
        r.x = tempVal * Mathf.Cos(sunDir.y);
        r.z = tempVal * Mathf.Sin(sunDir.y);

        return r;
    }

    /// <summary>
    /// Computes per-channel extinction from m_fTheta and m_vDirection, so it depends on an earlier
    /// SetPosition2(theta, phi).
    /// </summary>
    public void ComputeAttenuation()
    {
        float extinction = 0.64539456f;
        //Wavelength to be used for extinction - 0.65um Red, 0.57um Green, and 0.475um Blue.
        float[] wavelength = new float[3];
        wavelength[0] = 0.65f;
        wavelength[1] = 0.57f;
        wavelength[2] = 0.475f;
        float num;
        float[] r = new float[3];
        float extMol;
        // Theta 0 gives 93.885 here and an optical air mass of about 0.9995.
        float zenithAngle = 93.885F - ((m_fTheta / Mathf.PI) * 162.0F);
        float opticalAirMass = 1.0f / (Mathf.Cos(m_fTheta) + 0.15f * Mathf.Pow(zenithAngle, -1.253f));
        for (int i = 0; i < 3; i++)
        {
            extMol = Mathf.Exp(-opticalAirMass * 0.008735f * ((1 - m_vDirection.y) * rayleighLevel) * Mathf.Pow(wavelength[i], -4.08F));
            float extAer = 1.3f;
            // A negative air mass yields zero for that channel.
            if (opticalAirMass < 0)
            {
                r[i] = 0;
            }
            else
            {
                num = Mathf.Exp(-opticalAirMass * extinction *
                    Mathf.Pow(wavelength[i], -extAer));
                r[i] = extMol * num;
            }
        }

    }
}

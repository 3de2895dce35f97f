/*
 * Tints an overlay through its material's _TintColor. StartFade records the current tint and
 * resets a 0-to-1 timer, which Update advances at m_FadeSpeed per second while lerping toward the
 * target. SetColor jumps straight to a colour. The renderer is disabled whenever the tint's alpha
 * is zero or below.
 */
using UnityEngine;

public class C_ScreenFader : MonoBehaviour
{
		public Material m_pMyMat;
		
		public Color m_TargetColor;
		public Color m_LastColor;
		
		public float m_FadeTimer;
		public float m_FadeSpeed;
		
		public static C_ScreenFader m_Instance
		{
			get;
			private set;
		}
		
		void Awake()
		{
			m_Instance = this;
			// Reading renderer.material gives this renderer its own material instance, so tint
			// changes here affect only this object.
			m_pMyMat = renderer.material;
		}
		
		void Start ()
		{
			SetFade( new Color( 1, 1, 1, 0 ) );
		}
		
		void Update ()
		{
			if ( m_FadeTimer < 1 )
			{
			
				// Example: a speed of 0.5 makes a fade take 2 seconds. Clamping the timer at 1
				// makes the last lerp land exactly on the target.
				m_FadeTimer += m_FadeSpeed * Time.deltaTime;
				
				if ( m_FadeTimer > 1 ) 
				{ m_FadeTimer = 1; }
				
				SetFade( Color.Lerp( m_LastColor, m_TargetColor, m_FadeTimer ) );
			}
			
			// DISABLE RENDER
			if ( m_pMyMat.GetColor("_TintColor").a <= 0 )
			{
				renderer.enabled = false;
			}
		}
		
		void SetFade( Color color )
		{
			m_pMyMat.SetColor( "_TintColor", color );
		}
		
		public void SetColor( Color color )
		{
			m_pMyMat.SetColor( "_TintColor", color );
			
			renderer.enabled = true;
		
			// Setting the timer to 1 stops Update's lerp from overwriting this colour.
			m_FadeTimer = 1;
		}
		
		public void StartFade( Color color, float speed )
		{
			renderer.enabled = true;
		
			// The fade starts from whatever tint is showing, so a fade begun mid-fade continues
			// smoothly.
			m_LastColor = m_pMyMat.GetColor( "_TintColor" );
			
			m_TargetColor = color;
			m_FadeSpeed = speed;
			
			m_FadeTimer = 0;
			
		}
		
}

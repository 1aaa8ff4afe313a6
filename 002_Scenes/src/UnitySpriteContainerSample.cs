/*
 * Cycles a sprite container through four sprites in a 4-second loop, one sprite per second, based
 * on Time.time modulo 4. Even proc values wait for the next one-second point, odd values set a
 * sprite and move on, and case 8 waits for the loop to wrap.
 */
using UnityEngine;

public class UnitySpriteContainerSample : MonoBehaviour {
	
    /// <summary>
    /// Cast to int and used as sprite indexes in the container. Max is not used here.
    /// </summary>
    private enum enSpriteKind
    {
        Cry,
        Fukidashi,
        New,
        Smile,

        Max
    }

	private const int UNIT_TIME			= 4;
	private const int SPRITE_CHANGE_TIME = 1;

	public UI2DSpriteContainer			SpriteCntnr;

	private int		m_proc;

	private void Start() {
		m_proc = 0;
	}

	private void Update() {
	
		switch( m_proc ){
		case 0:
			// The wait ends once the phase within the 4-second loop goes above 0. At time 5.3 the
			// phase is 1.3, so cases 0 and 2 both pass on the frames that follow.
			if( ( Time.time % UNIT_TIME ) > (SPRITE_CHANGE_TIME * 0) ){
				m_proc ++;
			}
			break;

		case 1:
            SpriteCntnr.SetSprite( (int)enSpriteKind.Cry );
			m_proc ++;
			break;
		
		case 2:
			if( ( Time.time % UNIT_TIME ) > (SPRITE_CHANGE_TIME * 1) ){
				m_proc ++;
			}
			break;

		case 3:
            SpriteCntnr.SetSprite((int)enSpriteKind.Fukidashi);
			m_proc ++;
			break;

		case 4:
			if( ( Time.time % UNIT_TIME ) > (SPRITE_CHANGE_TIME * 2) ){
				m_proc ++;
			}
			break;

		case 5:
            SpriteCntnr.SetSprite((int)enSpriteKind.New);
			m_proc ++;
			break;
	
		case 6:
			if( ( Time.time % UNIT_TIME ) > (SPRITE_CHANGE_TIME * 3) ){
				m_proc ++;
			}
			break;

		case 7:
            SpriteCntnr.SetSprite((int)enSpriteKind.Smile);
			m_proc ++;
			break;

		case 8:
			// The phase drops below 1 only after it wraps, so the cycle starts again. A phase of
			// 3.9 followed by 0.2 resets m_proc to 0.
			if( ( Time.time % UNIT_TIME ) < (SPRITE_CHANGE_TIME * 1) ){
				m_proc = 0;
			}
			break;
		}
	}
}

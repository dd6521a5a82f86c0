// Old names (used by UndergroundController) for Richie's animation ids, the ones RichieController plays
public enum RICHIEANIMS
{
	ANIM_RUN = (int)RichieAnimation.Run,
	ANIM_JUMP2 = (int)RichieAnimation.Jump,
	ANIM_FALL = (int)RichieAnimation.Fall,
	ANIM_IDLE = (int)RichieAnimation.Idle,
	ANIM_JUMP = (int)RichieAnimation.JumpFlip,
	ANIM_LAND = (int)RichieAnimation.Land
}

// What an NPC trigger does when its condition holds (NPCSetVisible); DoNothing is the default.
public enum ENPCTriggerType
{
	DoNothing,
	Appear,
	Disappear,
	ActivateMover,
	EnableComponent,
	DisableComponent,
	EnableBoxCollider2D,
	DisableBoxCollider2D,
	SetAnimationValue
}

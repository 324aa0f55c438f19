// The way an NPC faces: South shows its front view, North its back, East and West its side.
// Inspector-set, so South comes first as the default.
public enum EDirection
{
	South,
	North,
	East,
	West
}

// A sound player for sounds that repeat while an action lasts, such as a gun's burst; the
// repeating comes from its sound set.
public class LoopSoundPlayer : SoundPlayer
{
}

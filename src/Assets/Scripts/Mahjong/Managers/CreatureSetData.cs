public class CreatureSetData
{
}

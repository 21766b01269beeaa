/// <summary>
/// Display elements of a hero object, from picture and frame to selection and awaken marks.
/// </summary>
public enum RealHeroObjectDisplayType
{
	HeroPic,
	HeroFrame,
	Level,
	Star,
	ElementType,
	SummitTeamSelection,
	NormalSelection,
	AwakenSign
}

public enum upgradeCategory
{
	General,
	Head,
	Body
}

public enum gameState
{
	Intro,
	Menu,
	Game,
	Spaceship
}

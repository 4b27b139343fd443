/*
 * Shows a loading screen between scenes: at start it picks random nebula, big-star and star
 * sprites and a random tip, then loads the scene whose build index is stored under the "Scene"
 * player preference. The tip language follows the "Lang" preference, with Russian only for "RU"
 * and English otherwise. The scene loads in the background but is held back until a coroutine has
 * filled the progress bar in fixed steps, so the bar shows elapsed time rather than real load
 * progress. On one start in four it also asks the sibling Ads component to show an ad.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs once per visit to the loading scene; all work starts from Start and the StartGame coroutine
/// it launches.
/// </summary>
public class Loading : MonoBehaviour {

	/// <summary>
	/// Pools for the three background layers; Start shows one randomly chosen sprite from each, so
	/// each pool needs at least one entry.
	/// </summary>
	public Sprite[] nebulas;
	public Sprite[] bigstars;
	public Sprite[] stars;
	public SpriteRenderer Nebula;
	public SpriteRenderer Bigstar;
	public SpriteRenderer Star;
	public Text sovet;
	public Text loading;
	public UILoadingBar lbar;
	/// <summary>
	/// Tip number shown to the player, 1-based; the array index is sovetid - 1.
	/// </summary>
	int sovetid;
	/// <summary>
	/// Russian tips, kept in the same order and count (46) as EnSovet so one number picks the same
	/// tip in either language.
	/// </summary>
	string[] RuSovet = {
		"Каждый день расстояние между планетами меняется. Учитывайте это при перелете.",
		"Чем дальше планета от солнца, тем меньше энергии добывают солнечные панели.",
		"Чем ближе планета к солнцу, тем короче продолжительность суток.",
		"Чем больше радиус планеты, тем больше времени понадобится дронам на ее исследование.",
		"Параметры каждой планеты влияют на число добываемых ресурсов.",
		"На некоторых планетах выживать намного сложней.",
		"Вы можете возвращаться на уже исследованные планеты в качестве перевалочных пунктов.",
		"Иногда проще сделать несколько коротких перелетов, чем один длинный.",
		"Чем больше загружен трюм корабля, тем больше топлива понадобится на взлет.",
		"Пока не исследованы все планеты, нет нужды в гипердвигателе.",
		"Вы можете начать строить корабль, не имея в наличии необходимого количества железа. Оно будет тратиться во время постройки.",
		"Топливо можно поместить только в баки корабля (не в трюм).",
		"Чем больше двигателей установлено на корабле, тем меньше топлива будет затрачено на взлет.",
		"Затраты топлива на взлет зависят от массы корабля, числа двигателей, загруженности трюма и силы притяжения на планете.",
		"Построив корабль, вы не сможете его разобрать, но сможете достроить необходимые блоки.",
		"Без гипердвигателя ваш корабль будет легче, в результате уменьшатся затраты топлива на перелет. Стройте его в самом конце.",
		"В разобранном виде оборудование занимает меньше места в трюме.",
		"Гидропоника вырабатывает кислород и добывает органику.",
		"Гидропоника выделяет максимальное количество кислорода в финальной стадии созревания.",
		"При отсутствии энергии в течение 48 часов, гидропоника увядает.",
		"При отсутствии энергии гидропоника не вырабатывает кислород.",
		"Гидропоника созревает раз в неделю и приносит органику.",
		"В темное время суток солнечные панели не добывают энергию.",
		"Из меню построек вы можете отправить роботов и дронов на поиски, не отрываясь от текущих дел.",
		"Во время удаленного управления роботами вы можете собирать только необходимые вам ресурсы.",
		"Удаленное управление роботами позволяет собирать больше ресурсов.",
		"При удаленном управлении роботами один сеанс связи длится один час игрового времени.",
		"Роботы после возвращения и разгрузки автоматически становятся на зарядку.",
		"Энергию можно добывать путем сжигания топлива при наличии станции синтеза.",
		"Топливо можно добывать из органики или кислорода при наличии станции синтеза.",
		"Станция добычи кислорода собирает кислород из атмосферы при ее наличии на планете.",
		"Прослушивание музыки и просмотр ТВ уменьшают показатель безумия.",
		"При содержании кислорода в баллоне менее 10% космонавт идет на дозаправку.",
		"При отсутствии кислорода в баллоне и на базе, космонавт погибает.",
		"Голодный космонавт отказывается работать.",
		"Без питания космонавт может прожить 48 часов.",
		"На голодный желудок космонавту не спится.",
		"Время в игре движется только тогда, когда космонавт выполняет какое-либо действие.",
		"Итоговый счет в конце игры зависит от потраченных дней на спасение, а также стоимости корабля и его трюма.",
		"Пройдя игру, вы получите бонус очков.",
		"Список целей, необходимых для завершения игры, можно увидеть на карте системы.",
		"Разобрав постройку, вы потеряете все ее улучшения, но вернете часть железа, потраченного на них.",
		"Положительный отзыв надолго улучшает настроение разработчика.",
		"Вы еще не играли в Zombie Forest? Попробуйте, вам понравится.",
		"Если у вас туго с энергией, повремените с отправкой роботов - вы можете потерять все ваши растения.",
		"Вы всегда можете начать игру заново. Возможно, в следующий раз вам достанется звездная система поприветливей."};
	/// <summary>
	/// English tips; indexed with the number drawn from RuSovet.Length, so it must stay at least as
	/// long as RuSovet or the English branch can index past its end.
	/// </summary>
	string[] EnSovet = {
		"Every day the distance between planets is changed. Take it into consideration when you fly.",
		"The farther the planed is located from the Sun, the less energy solar panels produce.",
		"The nearer the planet is located to the Sun, the shorter the day’s length is.",
		"The longer the planet radius is, the less time is required by drones to investigate the planet.",
		"Parameters of every planet have an impact on the amount of produced resources.",
		"It is difficult to survive on some planets.",
		"You can come back to the planets that were investigated earlier as transshipment points.",
		"Sometimes it is easier to make a few short flights than a single long flight.",
		"The more the spacecraft hold is loaded, the more fuel will be required for takeoff.",
		"You don’t need a hyperdrive till you investigate all planets.",
		"You can start building a spacecraft even if you don’t have enough iron. It will be spent during construction.",
		"You can place fuel only in the spacecraft tanks (you can’t place it in the hold).",
		"The more engines are installed in the spacecraft, the less fuel will be consumed for takeoff.",
		"The amount of fuel required for takeoff depends on the spacecraft weight, the number of engines, hold availability and the force of gravity on the planet.",
		"If you build a spacecraft, you will not be able to disassemble it, but you will be able to add on the required modules.",
		"The weight of your spacecraft will be lighter without a hyperdrive. It will allow to consume less fuel for the flight. Build it at the very end.",
		"Disassembled equipment takes less space in the hold.",
		"Hydroponics produces oxygen and organics.",
		"Hydroponics produces the maximum amount of oxygen at its final stage of maturation.",
		"Hydroponics fades if there’s no energy for 48 hours.",
		"Hydroponics does not produce oxygen if there’s no energy.",
		"Hydroponics matures once a week and then produces organics.",
		"During hours of darkness solar panels do not produce energy.",
		"In the menu of buildings you can send robots and drones for a search with no need to set aside your current issues.",
		"During remote controlling of your robots you can collect only those resources you need.",
		"Robots remote control allows to collect more resources.",
		"In the course of robots remote control one communication session lasts one game hour.",
		"Robots are automatically put for charging after their return and unloading.",
		"You can get energy by burning fuel if a synthesis station is available.",
		"You can get fuel from organics or oxygen if a synthesis station is available.",
		"The oxygen production station collects oxygen from the atmosphere, if available.",
		"Listening to music and watching TV reduce the madness level.",
		"If the amount of oxygen in the cylinder is less than 10%, the astronaut should go for refilling.",
		"If there’s no oxygen in the cylinder and at the base, the astronaut dies.",
		"A hungry astronaut refuses to work.",
		"The astronaut can live without food for 48 hours.",
		"The astronaut can’t sleep on empty stomach.",
		"Game time is moving on only if the astronaut is doing something.",
		"The total score depends on the number of days spent for escape and the cost of the spacecraft and the hold.",
		"After passing the game you will get a bonus.",
		"You can see the list of goals required to complete the game in the game map.",
		"If you disassemble the building, you will lose all upgrades but get back some iron spent for their construction.",
		"Positive feedback enhances the developer’s mood for a long time.",
		"Have you played Zombie Forest? Try it, you will like it.",
		"If you don’t have enough energy, don’t send the robots or you will lose all your plants.",
		"You can always start the game again. Perhaps, next time you will have a more welcoming star system."};

	/// <summary>
	/// Cached once so each step of the progress loop yields the same object instead of allocating a
	/// new wait.
	/// </summary>
	WaitForSeconds wait = new WaitForSeconds(0.05f);

	/// <summary>
	/// Keeps the screen awake during loading, fills the visuals and tip text, resets the bar, then
	/// starts the load coroutine.
	/// </summary>
	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// The integer Random.Range excludes its upper bound, so the index runs 0 to Length - 1; an
		// empty pool gives Range(0, 0) = 0 and then an out-of-range index.
		Nebula.sprite = nebulas [Random.Range(0, nebulas.Length)];
		Bigstar.sprite = bigstars [Random.Range(0, bigstars.Length)];
		Star.sprite = stars [Random.Range(0, stars.Length)];
		// Random.Range(0, 46) gives 0..45, and the + 1 turns it into a display number of 1..46,
		// e.g. a draw of 0 shows "#1" with element 0.
		sovetid = Random.Range (0, RuSovet.Length) + 1;
		// Any value other than "RU", including a missing key, falls through to English.
		if (PlayerPrefs.GetString ("Lang") == "RU") {
			sovet.text = "СОВЕТ #" + sovetid + "\r\n" + RuSovet[sovetid - 1];
		} else {
			// Only the English branch rewrites the label; in Russian the label keeps the text it
			// already has in the scene.
			loading.text = "LOADING";
			sovet.text = "TIP #" + sovetid + "\r\n" + EnSovet[sovetid - 1];
		}
		// Reset to empty and push the value to the bar's display before the coroutine starts
		// adding to it.
		lbar.FillAmount = 0f;
		lbar.FillAmountChanged ();
		StartCoroutine (StartGame ());
		// Range(0, 4) returns 0, 1, 2 or 3, so the ad is requested on about one start in four;
		// this needs an Ads component on the same GameObject.
		if (Random.Range (0, 4) == 0) {
			gameObject.GetComponent<Ads> ().ShowAds ();
		}
	}

	/// <summary>
	/// Starts the async load with activation held off, then advances the bar by 0.02 every 0.05 s,
	/// about 50 steps or roughly 2.5 s from empty, before letting the new scene activate.
	/// </summary>
	IEnumerator StartGame() {
		// GetInt returns 0 when "Scene" is not set, so the build index comes from whatever earlier
		// code stored there.
		AsyncOperation async = SceneManager.LoadSceneAsync(PlayerPrefs.GetInt("Scene"));
		// With activation off, the load stops short of switching scenes, so the loading screen
		// stays up until the bar is full however fast the load is.
		async.allowSceneActivation = false;
		// Progress comes only from this loop; async.progress is never read.
		while (lbar.FillAmount < 1f) {
			lbar.FillAmount += 0.02f;
			lbar.FillAmountChanged ();
			yield return wait;
		}
		// Releases the held scene; the switch happens once the load has finished its remaining
		// work.
		async.allowSceneActivation = true;
		yield return null;
	}
}

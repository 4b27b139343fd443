/*
 * Chooses and applies the main menu's interface language. On the first launch there is no stored
 * "Lang" key, so the main canvas is hidden and the language canvas is shown until ConfirmLang
 * reads the toggles. ConfirmLang then stores the choice, updates the MainMenu component's language
 * toggles and swaps the canvases back. ChangeLang stores "RU" or "EN" in PlayerPrefs and rewrites
 * every Text field of this component in that language: help pages, info, shop, loading, settings
 * and feedback dialog texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class TranslateMM : MonoBehaviour {

	/// <summary>
	/// uicanv holds the main menu and langcanv holds the first-launch language picker. Only one of
	/// them is enabled at a time.
	/// </summary>
	public Canvas uicanv, langcanv;
	/// <summary>
	/// encheck alone decides the choice in ConfirmLang. rucheck is not read here.
	/// </summary>
	public Toggle rucheck, encheck;
	/// <summary>
	/// The help content is split in order over five Text fields. Each field after the first starts
	/// with a line break, so together they read as one text.
	/// </summary>
	public Text helptitle, helptext1, helptext2, helptext3, helptext4, helptext5;
	public Text infotitle, developer, feedback, moregames, vk;
	public Text shoptitle, price1, price2, price3, price4, noads;
	public Text loading;
	public Text setttitle, settlang, settsound, settmusic, settclear, cleartitle, cleartext;
	/// <summary>
	/// The four buy buttons share one label, and the three thanks labels share the noads text.
	/// </summary>
	public Text buy1, buy2, buy3, buy4, thanks1, thanks2, thanks3;
	public Text feedtitle, feedtext, feedyes, feednotnow, feednever;

	/// <summary>
	/// The same click sound is used for the language confirmation.
	/// </summary>
	public AudioSource click;

	void Start () {
		// A missing key means no language has been chosen yet, so the picker replaces the menu.
		if (!PlayerPrefs.HasKey ("Lang")) {
			uicanv.enabled = false;
			langcanv.enabled = true;
		}
		else if (PlayerPrefs.GetString ("Lang") == "EN") {
			ChangeLang ("EN");
		}
	}

	public void ConfirmLang () {
		// The click is not restarted if it is still playing from an earlier press.
		if (!click.isPlaying) {
			click.Play ();
		}
		// For English, ChangeLang both stores the code and rewrites the labels. For Russian only
		// the code is stored, and the labels stay as they are.
		if (encheck.isOn) {
			ChangeLang ("EN");
		}
		else {
			PlayerPrefs.SetString ("Lang", "RU");
		}
		// Updates the language toggles on the MainMenu component of the same GameObject so they
		// match the choice just made. That component must be attached there, or GetComponent
		// returns null and these lines fail.
		GetComponent<MainMenu> ().rus.isOn = !encheck.isOn;
		GetComponent<MainMenu> ().eng.isOn = encheck.isOn;
		// The menu is shown again only after the choice has been stored.
		uicanv.enabled = true;
		langcanv.enabled = false;
	}

	/// <summary>
	/// Takes "RU" or "EN". Any other string matches no case, so nothing is stored and no label
	/// changes.
	/// </summary>
	public void ChangeLang (string lang) {
		switch (lang) {
		case "RU":
			// Each case first stores its own code, so after any successful call the stored
			// language matches the labels on screen.
			PlayerPrefs.SetString ("Lang", "RU");
			helptitle.text = "ПОМОЩЬ";
			// The first help page covers the time mechanic and the first four of the five
			// buildings. The list continues in helptext2.
			helptext1.text = "    Итак, вот что нужно знать.\r\n" + 
				"    В первую очередь, основная механика - время в игре - движется только тогда, когда космонавт занимается каким-либо делом. Поэтому у вас всегда будет время для размышлений - просто остановитесь.\r\n" + 
				"    В игре существует 5 построек:\r\n" +
				"    1. Блок роботов. Состоит из базы и двух роботов: дрон-исследователь занимается исследованием планеты, робот-добытчик добывает ресурсы. Для их работы необходима энергия.\r\n" +
				"    2. Гидропоника. Источник кислорода и органики. Из органики вы готовите еду, кислородом вы дышите. Логично же! Также потребляет энергию. Без энергии увядает. Созревает за неделю.\r\n" +
				"    3. Солнечная панель. Добывает электроэнергию при наличии солнечного света.\r\n" +
				"    4. Станция добычи кислорода. Преобразует атмосферу (если она есть) в кислород.";
			// Covers the fifth building, upgrades, taking buildings apart and robot control.
			helptext2.text = "\r\n    5. Станция синтеза. Позволяет синтезировать некоторые ресурсы в некоторые. Не спрашивайте, как. Технология будущего!\r\n" +
				"    Каждую из построек можно улучшить. В результате улучшений увеличивается производительность и другие полезные свойства. В общем, становится лучше. Гарантированно! В блоках роботов улучшается отдельно каждый из роботов.\r\n" +
				"    Постройки можно разбирать. Зачем? Тут 2 варианта: либо вам срочно необходимы металлы, либо постройка не вмещается в трюм корабля (об этом чуть позже).\r\n" +
				"    Роботы вполне самостоятельны, но их необходимо отправлять в путь после того, как полностью зарядятся. Роботы-добытчики могут искать ресурсы самостоятельно либо через сеансы связи. Управляя удаленно роботами, вы сможете добыть больше ресурсов и, что важно, только необходимых вам ресурсов (ибо они гребут все подряд).";
			// The page on needs starts with a tab instead of spaces, and so do the next two pages.
			helptext3.text = "\r\n\tПотребности. Да-да, космонавты тоже едят. У главного героя есть 4 основных потребности: кислород, еда/вода, сон, досуг. Для утоления голода/жажды вам понадобится органика и пара часов игрового времени. Для уменьшения усталости достаточно просто поспать (часов 8), при этом спать на голодный желудок почему-то не получается. Кислород в баллоне автоматически пополняется, когда вы входите в жилой модуль. Внутри модуля он расходуется уже из запасов самого модуля. Уровень безумия можно понизить, просматривая сериал (сохранился лишь один, зато все серии) или слушая зажигательную музыку.\r\n" +
				"    Как только уровень кислорода в баллоне опускается до 10 %, космонавт идет на дозаправку. Если баллон опустеет - вы умрете (зато получите ачивку). Отсутствие еды в течение 48 часов также приведет к смерти (ачивка в утешение).\r\n" +
				"    Сонный или безумный космонавт отказывается работать.";
			// Covers spacecraft travel, fuel and the hyperdrive.
			helptext4.text = "\r\n\tПостроив корабль, вы сможете перелетать на другие планеты. Обращайте внимание на положение планет на карте системы - каждый день планеты движутся по орбитам. Вы можете подгадать момент, когда планеты будут максимально близко, тем самым сэкономив уйму топлива. Иногда придется возвращаться на уже исследованные планеты в качестве перевалочных пунктов, накопления топлива и т.п.\r\n" +
				"    Корабль можно начать строить, не имея в наличии необходимого количества железа - оно будет вычитаться в процессе постройки. Построив корабль, вы сможете его улучшить, но разобрать уже построенные модули нельзя.\r\n" +
				"    Гипердвигатель необходим только в самом конце игры - для финального прыжка, так что с его постройкой можно повременить (его вес будет только сжигать лишнее топливо). К слову, внимательно относитесь к весу корабля - от него критически зависят затраты топлива на перелет.";
			// Covers the goals, the score and starting a new game.
			helptext5.text = "\r\n\tНа карте системы вы сможете проверить выполнение основных целей, там же завершается игра после их выполнения. Итоговый счет зависит от собранных ресурсов, созданных построек, улучшений и параметров корабля. К тому же, чем меньше игровых дней понадобилось на прохождение, тем больше очков вы получите. За возвращение на Землю вы также получите бонус очков.\r\n" +
				"\r\n    Не вышло в этот раз, начните с начала - параметры планет сгенерируются заново, и выжить станет проще, ну или еще сложней.\r\n" +
				"\r\n    Надеюсь, эта история вам понравится. Приятной игры!";
			infotitle.text = "ИНФОРМАЦИЯ";
			// Credit line for the info screen.
			developer.text = "Разработка, идея: Иван Петров";
			feedback.text = "ОСТАВИТЬ ОТЗЫВ";
			moregames.text = "ЕЩЕ ИГРЫ";
			vk.text = "Группа Вконтакте";
			shoptitle.text = "ПОКУПКИ";
			buy1.text = "КУПИТЬ";
			buy2.text = "КУПИТЬ";
			buy3.text = "КУПИТЬ";
			buy4.text = "КУПИТЬ";
			// These prices are display text only. No purchase logic is in this file.
			price1.text = "Цена: 50 руб.";
			price2.text = "Цена: 100 руб.";
			price3.text = "Цена: 300 руб.";
			price4.text = "Цена: 500 руб.";
			// The support button and all three thanks labels show the same phrase.
			noads.text = "Поддержать разработку";
			thanks1.text = "Поддержать разработку";
			thanks2.text = "Поддержать разработку";
			thanks3.text = "Поддержать разработку";
			loading.text = "ЗАГРУЗКА";
			setttitle.text = "НАСТРОЙКИ";
			settlang.text = "ЯЗЫК";
			settsound.text = "ЗВУКИ";
			settmusic.text = "МУЗЫКА";
			settclear.text = "СТЕРЕТЬ ДАННЫЕ";
			cleartitle.text = "ВНИМАНИЕ!";
			// The confirmation text uses \r\n to split it over two lines.
			cleartext.text = "Будут удалены все настройки и данные игрового процесса.\r\nВы уверены?";
			feedtitle.text = "ОБРАТНАЯ СВЯЗЬ";
			feedtext.text = "Вам понравилась игра?\r\nХотите оставить отзыв?";
			feedyes.text = "ДА";
			feednotnow.text = "НЕ СЕЙЧАС";
			// The three feedback replies match the feedyes, feednotnow and feednever buttons in
			// order.
			feednever.text = "НИКОГДА";
			break;
		// Sets the same fields as the Russian case, in the same order, so switching either way
		// leaves no label in the other language.
		case "EN":
			PlayerPrefs.SetString ("Lang", "EN");
			helptitle.text = "HELP";
			// The English help pages follow the same split over five fields as the Russian ones.
			helptext1.text = "    So, what you should know.\r\n" +
				"    First of all, the core mechanics - the time - is moving on only if the astronaut is doing something. That’s why you will always have time to think.\r\n" +
				"    There are 5 buildings in the game:\r\n" +
				"    1. Robots module. It consists of the base and two robots: the drone-researcher investigates the planet; the robot-getter gets resources. Energy is required for their operation.\r\n" +
				"    2. Hydroponics. The source of oxygen and organics. Organics is used to make meals, oxygen is required for breathing. It’s fair enough! It also consumes energy. It fades without energy. A week is required for its maturation.\r\n" +
				"    3. Solar panel. It produces energy if sun light is available.\r\n" +
				"    4. Oxygen production station. It processes the atmosphere (if available) into oxygen.";
			helptext2.text = "\r\n    5. Synthesis station. It allows to synthesize resources to other ones. Please, don’t ask me how. It’s a futuristic technology!\r\n" +
				"    You can upgrade each building. As a result of upgrading, performance and other useful properties increase. Generally, they become better. Hundred per cent! Each robot in the robots module is individually upgraded.\r\n" +
				"    You can disassemble buildings. For what purpose? There are two options: if you need metals or the building cannot be placed into the spacecraft hold (it will be explained a bit later).\r\n" +
				"    The robots are quite independent, but you can send them for a trip only when they are fully charged. Robots-getters can search for resources themselves or by means of communication sessions. By means of remote control you can get more resources and, most significantly, only those resources you need (otherwise, they take everything they see).";
			helptext3.text = "\r\n\tNeeds. Yeap, astronauts can be hungry. The main character has 4 basic needs: oxygen, food/water, sleep, leisure activities. To satisfy his hunger/thirst, organics and a couple of game hours are required. To mitigate fatigue, he should have a sleep (about 8 hours); however, he can’t sleep on empty stomach. Oxygen in the cylinder is automatically refilled when you enter the accommodation module. Inside the module it is consumed from oxygen reserves of the module itself. You can reduce the madness level if you watch a serial (there’s just one serial but it has all series) or listen to lively music.\r\n" +
				"    As soon as the level of oxygen in the cylinder gets down to 10%, the astronaut should go for refilling. If the cylinder gets empty, you will die (however, you will get an achievement). If you don’t have a meal within 48 hours, you will die(you will get an achievement as a reward).\r\n" +
				"    A sleepy and mad astronaut refuses to work.";
			helptext4.text = "\r\n\tYou will be able to fly to other planets after building a spacecraft. Note the location of planets in the system map - every day planets change their location on orbit. You can choose the right moment when planets are located as nearly as possible and save much fuel. Sometimes you will have to return to the planets that were investigated earlier as transshipment points, points where you can accumulate fuel, etc.\r\n" +
				"    You can start building a spacecraft even if you don’t have enough iron - it will be deducted in the course of construction. When your spacecraft is built, you can upgrade it, but you will not be able to disassemble ready-built modules. \r\n" +
				"    The hyperdrive will be required at the end of the game - for the final jump, so you can put on hold its construction (its weight will burn excessive fuel). By the way, pay great attention to the spacecraft weight - it has a major impact on the amount of fuel required for a flight.";
			helptext5.text = "\r\n\tYou can check completion of major goals in the system map. The game is also completed there after their completion. The total score depends on the collected resources, created buildings, upgrades and spacecraft parameters. In addition, the fewer game days were spent, the more points you will get. You will also get a bonus when you come to the Earth.\r\n" +
				"\r\n    If you failed, try again - planet parameters will be generated again and it will become easier to stay alive… or even more difficult.\r\n" +
				"\r\n    I hope you will like this story. Good luck!";
			infotitle.text = "INFO";
			developer.text = "Developed by, concept: Ivan Petrov";
			feedback.text = "LEAVE FEEDBACK";
			moregames.text = "MORE GAMES";
			vk.text = "VKontakte community";
			shoptitle.text = "SHOP";
			buy1.text = "BUY";
			buy2.text = "BUY";
			buy3.text = "BUY";
			buy4.text = "BUY";
			// The English prices are shown in dollars and the Russian ones in rubles. Both are
			// fixed strings.
			price1.text = "Price: $0.99";
			price2.text = "Price: $1.49";
			price3.text = "Price: $4.49";
			price4.text = "Price: $7.49";
			// As in the Russian case, noads and the three thanks labels share one phrase.
			noads.text = "Thank the author";
			thanks1.text = "Thank the author";
			thanks2.text = "Thank the author";
			thanks3.text = "Thank the author";
			loading.text = "LOADING";
			setttitle.text = "SETTINGS";
			settlang.text = "LANG.";
			settsound.text = "SOUNDS";
			settmusic.text = "MUSIC";
			settclear.text = "RESET PROGRESS";
			cleartitle.text = "CAUTION!";
			// Unlike the Russian text, the English confirmation is a single line.
			cleartext.text = "Do you really want to delete all game progress data?";
			feedtitle.text = "FEEDBACK";
			feedtext.text = "Do you like the game?\r\nWould you like to leave feedback?";
			feedyes.text = "YES";
			feednotnow.text = "LATER";
			feednever.text = "NEVER";
			break;
		}
	}
}

/// <summary>
/// Game-wide constants: collision layers, counts, menu timings, scene and truck names, terrain
/// types and the web addresses. The sponsor service addresses point at this machine.
/// </summary>
public class CONST {

	// collision layers
	public const int TRUCK_COL_LAYER = 8;
	public const int GROUND_COL_LAYER = 10;
	public const int OBSTACLES_COL_LAYER = 11;
	public const int DEATH_COL_LAYER = 12;

	// counts
	public const int DEFAULT_LEVEL_OBJECTIVE_COUNT = 3;
	public const int DEFAULT_SKIN_COUNT = 4;
	public const int DEFAULT_UNLOCKED_SKIN_COUNT = 2;

	// timings (seconds)
	public const float GAME_MENU_TIME = 0.5f;
	public const float GARAGE_MENU_TIME = 0.5f;
	public const float GAME_PLAY_BTN_TIME = 0.2f;
	public const float TRANS_PANEL_TIME = 0.5f;
	public const float RESET_TRUCK_DELAY = 2.0f;

	// interface size
	public const float MAX_SCREEN_WIDTH = 2048;
	public const float MAX_SCREEN_HEIGHT = 1536;

	// scenes
	public const string GARAGE_SCENE = "Garage";
	public const string TRANS_SCENE = "Transition";
	public const string LEVEL_SCENE_PREFIX = "Level";

	// trucks
	public const string TRUCK_MIXER = "Truck_mixer";
	public const string TRUCK_VOLUMETRIC = "Truck_volumetric";
	public const string TRUCK_FRONT_LOADER = "Truck_frontLoader";
	public const string TRUCK_MIXER_DISPLAY = "MIXER";
	public const string TRUCK_VOLUMETRIC_DISPLAY = "VOLUMETRIC";
	public const string TRUCK_FRONT_LOADER_DISPLAY = "FRONT LOADER";

	// terrain
	public const string TERRAIN_TYPE_PAVEMENT = "pavement";
	public const string TERRAIN_TYPE_DIRT = "dirt";

	// web
	public const string SPONSOR_GET_WS_URL = "http://127.0.0.1:8765/questions";
	public const string SPONSOR_POST_WS_URL = "http://127.0.0.1:8765/answers";
	public const string SPONSOR_TEXTURE_URL = "http://127.0.0.1:8765/sponsor.png";
	public const string SOAP_WEB_URL = "https://www.example.com/";
	public const string WOC_WEB_URL = "https://www.example.org/";

	// build
	public const int MAJOR_BUILD = 1;
	public const int MINOR_BUILD = 0;
}

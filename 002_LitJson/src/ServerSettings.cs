/*
 * Holds the settings the server sends to the client and moves them to and from a Thrift protocol
 * stream. Every setting lives in a private field behind a property whose setter also raises a
 * matching flag in the public __isset struct, so the object records which settings were ever
 * assigned. Read walks the incoming fields by numeric ID, checks each wire type, and assigns
 * through those setters, which raises the flags; unknown IDs and mismatched types are skipped.
 * Write emits, in ascending ID order, only the fields whose flag is set, and for reference types
 * only when the value is also non-null, then ends with a stop marker. ToString prints every value,
 * set or not.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Implements TBase through the Read and Write pair below. Nothing in the class validates ranges,
/// so any int, double or enum value the stream carries is stored as it arrives, and callers must
/// check limits such as Username_max_length or the interval values themselves.
/// </summary>
[Serializable]
public class ServerSettings : TBase
{
  /// <summary>
  /// Value-typed settings start at 0, false or 0.0 and reference-typed ones at null. A sent zero
  /// looks the same as an unsent one, so code that needs to know whether the server supplied a
  /// value must test the matching __isset flag rather than the value.
  /// </summary>
  private int _username_max_length;
  private int _player_max_level;
  /// <summary>
  /// Catalog of Gun structs. Read builds a fresh list for field 3 and fills it element by element,
  /// so a second Read that carries the field replaces the whole list rather than merging into it. A
  /// Read without field 3 leaves the old list in place.
  /// </summary>
  private List<Gun> _all_guns;
  /// <summary>
  /// Text setting from field 4. No check ties it to an entry in _all_guns, so a slug that is absent
  /// from the catalog is stored as is.
  /// </summary>
  private string _default_weapon_slug;
  private int _saloon_max_player_number;
  private int _max_chat_messages_count;
  private int _fetch_unread_chat_message_interval;
  private int _list_players_interval;
  private string _goolge_analytics_web_property_id;
  private int _goolge_analytics_dispatch_period;
  private bool _show_instruction_screen_at_first_for_new_client;
  /// <summary>
  /// Stored as a double, unlike the other interval settings, which are ints. The wire field must
  /// therefore be typed Double, or Read skips it.
  /// </summary>
  private double _away_interval_after_enter_saloon;
  private bool _log_to_server;
  /// <summary>
  /// Held as raw bytes despite the name. Read accepts it only under wire type String, through
  /// ReadBinary, and Write sends it back the same way, so changing it to a string would change the
  /// wire type the peer must use.
  /// </summary>
  private byte[] _sk_wampum_transaction_url;
  private bool _enable_adlet;
  /// <summary>
  /// Enum kept as its underlying int on the wire (field 16). Read casts whatever int arrives, so a
  /// value outside the declared members is stored unchanged, and a switch over AIMING_CONTROL needs
  /// a default branch.
  /// </summary>
  private AIMING_CONTROL _default_aiming_mode;
  private double _gun_mode_reload_attitude_y;
  private double _acc_mode_reload_attitude_y;
  private double _opponent_move_range;
  private double _attitude_mapping_width_range;
  private double _tilt_balanced_angle;
  /// <summary>
  /// Nested TVector struct, null until field 22 is read or the property is set. Write and ToString
  /// both check for null before touching it, and other consumers must do the same.
  /// </summary>
  private TVector _tilt_angle_range;
  private TVector _gun_weight_low_pass_range;
  /// <summary>
  /// Raw digest bytes taken from a String-typed field with ReadBinary. No hex conversion happens
  /// here, so comparing against a hex text digest needs a conversion on the caller's side.
  /// </summary>
  private byte[] _asset_updater_meta_json_md5;
  private bool _can_set_free;
  private double _avg_latency_threshold;
  private string _fb_api_key;
  private string _fb_secret_key;
  /// <summary>
  /// Permission names in the order the server listed them. The list may be empty, because a
  /// zero-count list header still creates a list and raises the flag.
  /// </summary>
  private List<string> _fb_required_perms;
  private int _social_list_per_page_capacity;
  private int _message_timeout_in_duel;
  private int _query_server_if_news_version_larger_than;
  private bool _disable_help_overlay;
  private bool _tapjoy_offers;
  private bool _enable_tapjoy_offers;
  private int _run_from_challenge_cost_energy_level;
  /// <summary>
  /// Flags whose meaning comes from their position. Read appends them in stream order and Write
  /// sends them in list order, so the index of each flag is preserved across a round trip.
  /// </summary>
  private List<bool> _log_flags;
  private bool _enable_appcircle_offers;
  private bool _show_iap_buttons_above_offers_button;
  private List<string> _check_assets;
  /// <summary>
  /// Int-to-int map. On Read, a key that appears twice keeps the value of its last occurrence,
  /// because entries are stored through the indexer rather than Add.
  /// </summary>
  private Dictionary<int, int> _appcircle_prices;
  private string _appcircle_video_hook;
  private int _appcircle_video_reward;
  private string _saloon_avatars;
  private string _fb_api_id;
  private List<NotificationAlertInfo> _alert_infos;
  private int _pop_up_time_interval_bhl;
  /// <summary>
  /// Int-to-string map, filled the same way as _appcircle_prices, so duplicate keys also resolve to
  /// the last value in the stream.
  /// </summary>
  private Dictionary<int, string> _telegram_restricted_npcs;
  private int _ping_message_time_interval;
  private int _pop_up_time_interval_safe;
  private int _challenge_npc_pause_interval;
  private int _pop_up_time_interval;
  private string _theme;
  private bool _disable_verify_debug;
  private bool _disable_verify_method_swap;
  private int _time_lapse_for_quit;
  private bool _enable_tapjoy;
  private bool _enable_flurry;
  private bool _enable_adcolony;
  private bool _enable_chartboost;
  private bool _display_agc;
  private bool _display_fb;
  private bool _block_btn_when_buy;
  /// <summary>
  /// Nested message decoded by its own Read from field 68, the highest ID this class knows.
  /// </summary>
  private GetLogsSystemConfigureMessage _logs_configure;

  /// <summary>
  /// Public and mutable. Clearing a flag here drops that setting from the next Write without
  /// touching the stored value. Setting a flag for a null reference field still writes nothing,
  /// because Write also checks for null.
  /// </summary>
  public Isset __isset;

  /// <summary>
  /// One flag per setting, named after the wire field. Being a struct, it is copied by value when
  /// assigned, so a copy of __isset taken before a Read does not see flags that Read later raises.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool username_max_length;
    public bool player_max_level;
    public bool all_guns;
    public bool default_weapon_slug;
    public bool saloon_max_player_number;
    public bool max_chat_messages_count;
    public bool fetch_unread_chat_message_interval;
    public bool list_players_interval;
    public bool goolge_analytics_web_property_id;
    public bool goolge_analytics_dispatch_period;
    public bool show_instruction_screen_at_first_for_new_client;
    public bool away_interval_after_enter_saloon;
    public bool log_to_server;
    public bool sk_wampum_transaction_url;
    public bool enable_adlet;
    public bool default_aiming_mode;
    public bool gun_mode_reload_attitude_y;
    public bool acc_mode_reload_attitude_y;
    public bool opponent_move_range;
    public bool attitude_mapping_width_range;
    public bool tilt_balanced_angle;
    public bool tilt_angle_range;
    public bool gun_weight_low_pass_range;
    public bool asset_updater_meta_json_md5;
    public bool can_set_free;
    public bool avg_latency_threshold;
    public bool fb_api_key;
    public bool fb_secret_key;
    public bool fb_required_perms;
    public bool social_list_per_page_capacity;
    public bool message_timeout_in_duel;
    public bool query_server_if_news_version_larger_than;
    public bool disable_help_overlay;
    public bool tapjoy_offers;
    public bool enable_tapjoy_offers;
    public bool run_from_challenge_cost_energy_level;
    public bool log_flags;
    public bool enable_appcircle_offers;
    public bool show_iap_buttons_above_offers_button;
    public bool check_assets;
    public bool appcircle_prices;
    public bool appcircle_video_hook;
    public bool appcircle_video_reward;
    public bool saloon_avatars;
    public bool fb_api_id;
    public bool alert_infos;
    public bool pop_up_time_interval_bhl;
    public bool telegram_restricted_npcs;
    public bool ping_message_time_interval;
    public bool pop_up_time_interval_safe;
    public bool challenge_npc_pause_interval;
    public bool pop_up_time_interval;
    public bool theme;
    public bool disable_verify_debug;
    public bool disable_verify_method_swap;
    public bool time_lapse_for_quit;
    public bool enable_tapjoy;
    public bool enable_flurry;
    public bool enable_adcolony;
    public bool enable_chartboost;
    public bool display_agc;
    public bool display_fb;
    public bool block_btn_when_buy;
    public bool logs_configure;
  }

  /// <summary>
  /// Leaves every field at its default and every flag false, so writing a fresh instance produces
  /// only the struct begin, the stop marker and the struct end.
  /// </summary>
  public ServerSettings() {
  }

  /// <summary>
  /// Each property follows the same pattern: the getter returns the field as stored, and the setter
  /// stores the value and raises the matching __isset flag. No setter ever lowers a flag.
  /// </summary>
  public int Username_max_length
  {
    get
    {
      return _username_max_length;
    }
    set
    {
      // The flag goes up for any value, including 0, so assigning the default still makes Write
      // send the field. This is how Read marks a setting as received.
      __isset.username_max_length = true;
      this._username_max_length = value;
    }
  }

  public int Player_max_level
  {
    get
    {
      return _player_max_level;
    }
    set
    {
      __isset.player_max_level = true;
      this._player_max_level = value;
    }
  }

  /// <summary>
  /// The setter keeps the caller's list reference, so items the caller adds later are included by
  /// the next Write. Assigning null raises the flag, but Write then skips the field.
  /// </summary>
  public List<Gun> All_guns
  {
    get
    {
      return _all_guns;
    }
    set
    {
      __isset.all_guns = true;
      this._all_guns = value;
    }
  }

  public string Default_weapon_slug
  {
    get
    {
      return _default_weapon_slug;
    }
    set
    {
      __isset.default_weapon_slug = true;
      this._default_weapon_slug = value;
    }
  }

  public int Saloon_max_player_number
  {
    get
    {
      return _saloon_max_player_number;
    }
    set
    {
      __isset.saloon_max_player_number = true;
      this._saloon_max_player_number = value;
    }
  }

  public int Max_chat_messages_count
  {
    get
    {
      return _max_chat_messages_count;
    }
    set
    {
      __isset.max_chat_messages_count = true;
      this._max_chat_messages_count = value;
    }
  }

  public int Fetch_unread_chat_message_interval
  {
    get
    {
      return _fetch_unread_chat_message_interval;
    }
    set
    {
      __isset.fetch_unread_chat_message_interval = true;
      this._fetch_unread_chat_message_interval = value;
    }
  }

  public int List_players_interval
  {
    get
    {
      return _list_players_interval;
    }
    set
    {
      __isset.list_players_interval = true;
      this._list_players_interval = value;
    }
  }

  public string Goolge_analytics_web_property_id
  {
    get
    {
      return _goolge_analytics_web_property_id;
    }
    set
    {
      __isset.goolge_analytics_web_property_id = true;
      this._goolge_analytics_web_property_id = value;
    }
  }

  public int Goolge_analytics_dispatch_period
  {
    get
    {
      return _goolge_analytics_dispatch_period;
    }
    set
    {
      __isset.goolge_analytics_dispatch_period = true;
      this._goolge_analytics_dispatch_period = value;
    }
  }

  public bool Show_instruction_screen_at_first_for_new_client
  {
    get
    {
      return _show_instruction_screen_at_first_for_new_client;
    }
    set
    {
      __isset.show_instruction_screen_at_first_for_new_client = true;
      this._show_instruction_screen_at_first_for_new_client = value;
    }
  }

  /// <summary>
  /// Double-valued, so the wire field must carry type Double; an I32 encoding of the same number
  /// would be skipped by Read.
  /// </summary>
  public double Away_interval_after_enter_saloon
  {
    get
    {
      return _away_interval_after_enter_saloon;
    }
    set
    {
      __isset.away_interval_after_enter_saloon = true;
      this._away_interval_after_enter_saloon = value;
    }
  }

  public bool Log_to_server
  {
    get
    {
      return _log_to_server;
    }
    set
    {
      __isset.log_to_server = true;
      this._log_to_server = value;
    }
  }

  /// <summary>
  /// The getter returns the stored array itself, so a caller that edits its bytes changes what the
  /// next Write sends.
  /// </summary>
  public byte[] Sk_wampum_transaction_url
  {
    get
    {
      return _sk_wampum_transaction_url;
    }
    set
    {
      __isset.sk_wampum_transaction_url = true;
      this._sk_wampum_transaction_url = value;
    }
  }

  public bool Enable_adlet
  {
    get
    {
      return _enable_adlet;
    }
    set
    {
      __isset.enable_adlet = true;
      this._enable_adlet = value;
    }
  }

  /// <summary>
  /// The setter accepts any AIMING_CONTROL value, including one produced by casting an arbitrary
  /// int.
  /// </summary>
  public AIMING_CONTROL Default_aiming_mode
  {
    get
    {
      return _default_aiming_mode;
    }
    set
    {
      __isset.default_aiming_mode = true;
      this._default_aiming_mode = value;
    }
  }

  public double Gun_mode_reload_attitude_y
  {
    get
    {
      return _gun_mode_reload_attitude_y;
    }
    set
    {
      __isset.gun_mode_reload_attitude_y = true;
      this._gun_mode_reload_attitude_y = value;
    }
  }

  public double Acc_mode_reload_attitude_y
  {
    get
    {
      return _acc_mode_reload_attitude_y;
    }
    set
    {
      __isset.acc_mode_reload_attitude_y = true;
      this._acc_mode_reload_attitude_y = value;
    }
  }

  public double Opponent_move_range
  {
    get
    {
      return _opponent_move_range;
    }
    set
    {
      __isset.opponent_move_range = true;
      this._opponent_move_range = value;
    }
  }

  public double Attitude_mapping_width_range
  {
    get
    {
      return _attitude_mapping_width_range;
    }
    set
    {
      __isset.attitude_mapping_width_range = true;
      this._attitude_mapping_width_range = value;
    }
  }

  public double Tilt_balanced_angle
  {
    get
    {
      return _tilt_balanced_angle;
    }
    set
    {
      __isset.tilt_balanced_angle = true;
      this._tilt_balanced_angle = value;
    }
  }

  /// <summary>
  /// Replacing the TVector reference here is how to change which object Write serializes. Read
  /// allocates a new TVector for field 22 rather than filling the existing one, so holders of the
  /// old object keep its values.
  /// </summary>
  public TVector Tilt_angle_range
  {
    get
    {
      return _tilt_angle_range;
    }
    set
    {
      __isset.tilt_angle_range = true;
      this._tilt_angle_range = value;
    }
  }

  public TVector Gun_weight_low_pass_range
  {
    get
    {
      return _gun_weight_low_pass_range;
    }
    set
    {
      __isset.gun_weight_low_pass_range = true;
      this._gun_weight_low_pass_range = value;
    }
  }

  public byte[] Asset_updater_meta_json_md5
  {
    get
    {
      return _asset_updater_meta_json_md5;
    }
    set
    {
      __isset.asset_updater_meta_json_md5 = true;
      this._asset_updater_meta_json_md5 = value;
    }
  }

  public bool Can_set_free
  {
    get
    {
      return _can_set_free;
    }
    set
    {
      __isset.can_set_free = true;
      this._can_set_free = value;
    }
  }

  public double Avg_latency_threshold
  {
    get
    {
      return _avg_latency_threshold;
    }
    set
    {
      __isset.avg_latency_threshold = true;
      this._avg_latency_threshold = value;
    }
  }

  public string Fb_api_key
  {
    get
    {
      return _fb_api_key;
    }
    set
    {
      __isset.fb_api_key = true;
      this._fb_api_key = value;
    }
  }

  public string Fb_secret_key
  {
    get
    {
      return _fb_secret_key;
    }
    set
    {
      __isset.fb_secret_key = true;
      this._fb_secret_key = value;
    }
  }

  public List<string> Fb_required_perms
  {
    get
    {
      return _fb_required_perms;
    }
    set
    {
      __isset.fb_required_perms = true;
      this._fb_required_perms = value;
    }
  }

  public int Social_list_per_page_capacity
  {
    get
    {
      return _social_list_per_page_capacity;
    }
    set
    {
      __isset.social_list_per_page_capacity = true;
      this._social_list_per_page_capacity = value;
    }
  }

  public int Message_timeout_in_duel
  {
    get
    {
      return _message_timeout_in_duel;
    }
    set
    {
      __isset.message_timeout_in_duel = true;
      this._message_timeout_in_duel = value;
    }
  }

  public int Query_server_if_news_version_larger_than
  {
    get
    {
      return _query_server_if_news_version_larger_than;
    }
    set
    {
      __isset.query_server_if_news_version_larger_than = true;
      this._query_server_if_news_version_larger_than = value;
    }
  }

  public bool Disable_help_overlay
  {
    get
    {
      return _disable_help_overlay;
    }
    set
    {
      __isset.disable_help_overlay = true;
      this._disable_help_overlay = value;
    }
  }

  public bool Tapjoy_offers
  {
    get
    {
      return _tapjoy_offers;
    }
    set
    {
      __isset.tapjoy_offers = true;
      this._tapjoy_offers = value;
    }
  }

  public bool Enable_tapjoy_offers
  {
    get
    {
      return _enable_tapjoy_offers;
    }
    set
    {
      __isset.enable_tapjoy_offers = true;
      this._enable_tapjoy_offers = value;
    }
  }

  public int Run_from_challenge_cost_energy_level
  {
    get
    {
      return _run_from_challenge_cost_energy_level;
    }
    set
    {
      __isset.run_from_challenge_cost_energy_level = true;
      this._run_from_challenge_cost_energy_level = value;
    }
  }

  /// <summary>
  /// Returns the live list. Mutating it after a Read changes the flags seen by every holder of this
  /// object, since no copy is made on get or set.
  /// </summary>
  public List<bool> Log_flags
  {
    get
    {
      return _log_flags;
    }
    set
    {
      __isset.log_flags = true;
      this._log_flags = value;
    }
  }

  public bool Enable_appcircle_offers
  {
    get
    {
      return _enable_appcircle_offers;
    }
    set
    {
      __isset.enable_appcircle_offers = true;
      this._enable_appcircle_offers = value;
    }
  }

  public bool Show_iap_buttons_above_offers_button
  {
    get
    {
      return _show_iap_buttons_above_offers_button;
    }
    set
    {
      __isset.show_iap_buttons_above_offers_button = true;
      this._show_iap_buttons_above_offers_button = value;
    }
  }

  public List<string> Check_assets
  {
    get
    {
      return _check_assets;
    }
    set
    {
      __isset.check_assets = true;
      this._check_assets = value;
    }
  }

  /// <summary>
  /// Same reference semantics as the other collection properties: the dictionary is shared, not
  /// copied, on get and set.
  /// </summary>
  public Dictionary<int, int> Appcircle_prices
  {
    get
    {
      return _appcircle_prices;
    }
    set
    {
      __isset.appcircle_prices = true;
      this._appcircle_prices = value;
    }
  }

  public string Appcircle_video_hook
  {
    get
    {
      return _appcircle_video_hook;
    }
    set
    {
      __isset.appcircle_video_hook = true;
      this._appcircle_video_hook = value;
    }
  }

  public int Appcircle_video_reward
  {
    get
    {
      return _appcircle_video_reward;
    }
    set
    {
      __isset.appcircle_video_reward = true;
      this._appcircle_video_reward = value;
    }
  }

  public string Saloon_avatars
  {
    get
    {
      return _saloon_avatars;
    }
    set
    {
      __isset.saloon_avatars = true;
      this._saloon_avatars = value;
    }
  }

  public string Fb_api_id
  {
    get
    {
      return _fb_api_id;
    }
    set
    {
      __isset.fb_api_id = true;
      this._fb_api_id = value;
    }
  }

  public List<NotificationAlertInfo> Alert_infos
  {
    get
    {
      return _alert_infos;
    }
    set
    {
      __isset.alert_infos = true;
      this._alert_infos = value;
    }
  }

  public int Pop_up_time_interval_bhl
  {
    get
    {
      return _pop_up_time_interval_bhl;
    }
    set
    {
      __isset.pop_up_time_interval_bhl = true;
      this._pop_up_time_interval_bhl = value;
    }
  }

  public Dictionary<int, string> Telegram_restricted_npcs
  {
    get
    {
      return _telegram_restricted_npcs;
    }
    set
    {
      __isset.telegram_restricted_npcs = true;
      this._telegram_restricted_npcs = value;
    }
  }

  public int Ping_message_time_interval
  {
    get
    {
      return _ping_message_time_interval;
    }
    set
    {
      __isset.ping_message_time_interval = true;
      this._ping_message_time_interval = value;
    }
  }

  public int Pop_up_time_interval_safe
  {
    get
    {
      return _pop_up_time_interval_safe;
    }
    set
    {
      __isset.pop_up_time_interval_safe = true;
      this._pop_up_time_interval_safe = value;
    }
  }

  public int Challenge_npc_pause_interval
  {
    get
    {
      return _challenge_npc_pause_interval;
    }
    set
    {
      __isset.challenge_npc_pause_interval = true;
      this._challenge_npc_pause_interval = value;
    }
  }

  /// <summary>
  /// Pop_up_time_interval, Pop_up_time_interval_bhl and Pop_up_time_interval_safe use fields 56, 51
  /// and 54 and are stored independently. Nothing here derives one from another.
  /// </summary>
  public int Pop_up_time_interval
  {
    get
    {
      return _pop_up_time_interval;
    }
    set
    {
      __isset.pop_up_time_interval = true;
      this._pop_up_time_interval = value;
    }
  }

  public string Theme
  {
    get
    {
      return _theme;
    }
    set
    {
      __isset.theme = true;
      this._theme = value;
    }
  }

  public bool Disable_verify_debug
  {
    get
    {
      return _disable_verify_debug;
    }
    set
    {
      __isset.disable_verify_debug = true;
      this._disable_verify_debug = value;
    }
  }

  public bool Disable_verify_method_swap
  {
    get
    {
      return _disable_verify_method_swap;
    }
    set
    {
      __isset.disable_verify_method_swap = true;
      this._disable_verify_method_swap = value;
    }
  }

  public int Time_lapse_for_quit
  {
    get
    {
      return _time_lapse_for_quit;
    }
    set
    {
      __isset.time_lapse_for_quit = true;
      this._time_lapse_for_quit = value;
    }
  }

  public bool Enable_tapjoy
  {
    get
    {
      return _enable_tapjoy;
    }
    set
    {
      __isset.enable_tapjoy = true;
      this._enable_tapjoy = value;
    }
  }

  public bool Enable_flurry
  {
    get
    {
      return _enable_flurry;
    }
    set
    {
      __isset.enable_flurry = true;
      this._enable_flurry = value;
    }
  }

  public bool Enable_adcolony
  {
    get
    {
      return _enable_adcolony;
    }
    set
    {
      __isset.enable_adcolony = true;
      this._enable_adcolony = value;
    }
  }

  public bool Enable_chartboost
  {
    get
    {
      return _enable_chartboost;
    }
    set
    {
      __isset.enable_chartboost = true;
      this._enable_chartboost = value;
    }
  }

  public bool Display_agc
  {
    get
    {
      return _display_agc;
    }
    set
    {
      __isset.display_agc = true;
      this._display_agc = value;
    }
  }

  public bool Display_fb
  {
    get
    {
      return _display_fb;
    }
    set
    {
      __isset.display_fb = true;
      this._display_fb = value;
    }
  }

  public bool Block_btn_when_buy
  {
    get
    {
      return _block_btn_when_buy;
    }
    set
    {
      __isset.block_btn_when_buy = true;
      this._block_btn_when_buy = value;
    }
  }

  /// <summary>
  /// Holds the nested message from field 68. The setter does not copy it, so later edits to the
  /// object show in the next Write.
  /// </summary>
  public GetLogsSystemConfigureMessage Logs_configure
  {
    get
    {
      return _logs_configure;
    }
    set
    {
      __isset.logs_configure = true;
      this._logs_configure = value;
    }
  }

  /// <summary>
  /// Fills this object from the protocol one field at a time until the stop marker. Fields absent
  /// from the stream keep whatever values and flags they already had, so reusing an instance mixes
  /// old and new settings; a fresh instance gives a clean result.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    // Opens the struct scope for the protocol. It must pair with ReadStructEnd below, or nested
    // field tracking goes out of step.
    iprot.ReadStructBegin();
    while (true)
    {
      // Each iteration reads one field header giving the wire type and numeric ID. The field name
      // is not used for matching.
      TField field = iprot.ReadFieldBegin();
      // The stop marker ends the struct. Without this check, the loop would keep reading into
      // whatever follows in the stream.
      if (field.Type == TType.Stop) { 
        break;
      }
      // Dispatch is by ID alone. The type check inside each case guards against a peer that sends
      // the same ID with a different type.
      switch (field.ID)
      {
        case 1:
          // Only an I32 is accepted here. Any other type for ID 1 is skipped whole by
          // TProtocolUtil.Skip, which leaves the property and its flag unchanged and keeps the
          // stream aligned for the next field.
          if (field.Type == TType.I32) {
            Username_max_length = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Player_max_level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // List-typed field. The list header gives the element count, and exactly that many Gun
          // structs are read before ReadListEnd.
          if (field.Type == TType.List) {
            {
              // Assigning through the property raises the flag and replaces any earlier list
              // before a single element is read. An exception midway therefore leaves a partly
              // filled list in place.
              All_guns = new List<Gun>();
              TList _list31 = iprot.ReadListBegin();
              // The loop bound comes from the header. With a count of 0, the list stays empty but
              // is still marked present.
              for( int _i32 = 0; _i32 < _list31.Count; ++_i32)
              {
                Gun _elem33;
                _elem33 = new Gun();
                _elem33 = new Gun();
                // Each Gun reads its own fields and its own stop marker, so control returns here
                // positioned at the next element.
                _elem33.Read(iprot);
                All_guns.Add(_elem33);
              }
              // Closes the list scope. It is required even for an empty list, so that protocols
              // with list framing stay in step.
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          // Text fields are matched on TType.UTF8, not TType.String. A peer that tags this field
          // as String would have it skipped, because String is used here for the byte-array fields
          // 14 and 24.
          if (field.Type == TType.UTF8) {
            Default_weapon_slug = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Saloon_max_player_number = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Max_chat_messages_count = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            Fetch_unread_chat_message_interval = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.I32) {
            List_players_interval = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.UTF8) {
            // The property keeps the spelling of the wire field. Renaming it would not affect
            // Read, which matches field 9 by ID.
            Goolge_analytics_web_property_id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.I32) {
            Goolge_analytics_dispatch_period = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.Bool) {
            // Accepted only as Bool. A 0 or 1 sent as I32 would be skipped rather than converted.
            Show_instruction_screen_at_first_for_new_client = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.Double) {
            // Doubles are read as eight-byte floats. An integer-typed value for ID 12 is skipped,
            // not widened.
            Away_interval_after_enter_saloon = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.Bool) {
            Log_to_server = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          // Field 14 uses wire type String with ReadBinary, so the bytes are taken as they are,
          // with no text decoding.
          if (field.Type == TType.String) {
            Sk_wampum_transaction_url = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          if (field.Type == TType.Bool) {
            Enable_adlet = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.I32) {
            // The cast performs no range check. An int with no matching AIMING_CONTROL member is
            // stored as that raw number.
            Default_aiming_mode = (AIMING_CONTROL)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.Double) {
            Gun_mode_reload_attitude_y = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 18:
          if (field.Type == TType.Double) {
            Acc_mode_reload_attitude_y = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 19:
          if (field.Type == TType.Double) {
            Opponent_move_range = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 20:
          if (field.Type == TType.Double) {
            Attitude_mapping_width_range = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 21:
          if (field.Type == TType.Double) {
            Tilt_balanced_angle = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 22:
          if (field.Type == TType.Struct) {
            // A new TVector is created for each occurrence, so the object previously held by
            // Tilt_angle_range is not modified, and any other holder of it keeps the old values.
            Tilt_angle_range = new TVector();
            // The nested Read consumes the vector's fields up to its own stop marker.
            Tilt_angle_range.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 23:
          if (field.Type == TType.Struct) {
            Gun_weight_low_pass_range = new TVector();
            // Field 23 is decoded the same way into its own new TVector, independent of field 22.
            Gun_weight_low_pass_range.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 24:
          if (field.Type == TType.String) {
            // Read as bytes, like field 14; the same String-versus-UTF8 distinction applies.
            Asset_updater_meta_json_md5 = iprot.ReadBinary();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 25:
          if (field.Type == TType.Bool) {
            Can_set_free = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 26:
          if (field.Type == TType.Double) {
            Avg_latency_threshold = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 27:
          if (field.Type == TType.UTF8) {
            Fb_api_key = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 28:
          if (field.Type == TType.UTF8) {
            Fb_secret_key = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 29:
          if (field.Type == TType.List) {
            {
              // Each element is read as a UTF8 string. The element type recorded in the list
              // header is not compared against that expectation, so the header must describe UTF8
              // strings for the bytes to line up.
              Fb_required_perms = new List<string>();
              TList _list34 = iprot.ReadListBegin();
              for( int _i35 = 0; _i35 < _list34.Count; ++_i35)
              {
                string _elem36;
                _elem36 = null;
                _elem36 = iprot.ReadString();
                Fb_required_perms.Add(_elem36);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 30:
          if (field.Type == TType.I32) {
            Social_list_per_page_capacity = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 31:
          if (field.Type == TType.I32) {
            Message_timeout_in_duel = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 32:
          if (field.Type == TType.I32) {
            Query_server_if_news_version_larger_than = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 33:
          if (field.Type == TType.Bool) {
            Disable_help_overlay = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 34:
          if (field.Type == TType.Bool) {
            Tapjoy_offers = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 35:
          if (field.Type == TType.Bool) {
            Enable_tapjoy_offers = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 36:
          if (field.Type == TType.I32) {
            Run_from_challenge_cost_energy_level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 37:
          if (field.Type == TType.List) {
            {
              // As with the string lists, the header's element type is not checked; each element
              // is taken as a Bool.
              Log_flags = new List<bool>();
              TList _list37 = iprot.ReadListBegin();
              for( int _i38 = 0; _i38 < _list37.Count; ++_i38)
              {
                bool _elem39;
                _elem39 = false;
                _elem39 = iprot.ReadBool();
                Log_flags.Add(_elem39);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 38:
          if (field.Type == TType.Bool) {
            Enable_appcircle_offers = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 39:
          if (field.Type == TType.Bool) {
            Show_iap_buttons_above_offers_button = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 40:
          if (field.Type == TType.List) {
            {
              // Same pattern as field 29: a new list replaces the old one, and its length follows
              // the header count.
              Check_assets = new List<string>();
              TList _list40 = iprot.ReadListBegin();
              for( int _i41 = 0; _i41 < _list40.Count; ++_i41)
              {
                string _elem42;
                _elem42 = null;
                _elem42 = iprot.ReadString();
                Check_assets.Add(_elem42);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 41:
          if (field.Type == TType.Map) {
            {
              // The map header gives the entry count. Each entry is a key followed by a value,
              // read in that order.
              Appcircle_prices = new Dictionary<int, int>();
              TMap _map43 = iprot.ReadMapBegin();
              for( int _i44 = 0; _i44 < _map43.Count; ++_i44)
              {
                int _key45;
                int _val46;
                _key45 = iprot.ReadI32();
                _val46 = iprot.ReadI32();
                // The indexer overwrites on a repeated key instead of throwing. A stream with keys
                // 5 and 5 and values 10 and 20 leaves a single entry, 5 mapped to 20, and a Count
                // of 1, one less than the header count of 2.
                Appcircle_prices[_key45] = _val46;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 42:
          if (field.Type == TType.UTF8) {
            Appcircle_video_hook = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 43:
          if (field.Type == TType.I32) {
            Appcircle_video_reward = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // IDs 44 to 47 have no case, so a field with one of those IDs falls to the default branch
        // and is skipped. The next known ID is 48.
        case 48:
          if (field.Type == TType.UTF8) {
            Saloon_avatars = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 49:
          if (field.Type == TType.UTF8) {
            Fb_api_id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 50:
          if (field.Type == TType.List) {
            {
              // Alert entries are decoded like the guns: a fresh NotificationAlertInfo per
              // element, each reading its own fields.
              Alert_infos = new List<NotificationAlertInfo>();
              TList _list47 = iprot.ReadListBegin();
              for( int _i48 = 0; _i48 < _list47.Count; ++_i48)
              {
                NotificationAlertInfo _elem49;
                _elem49 = new NotificationAlertInfo();
                _elem49 = new NotificationAlertInfo();
                _elem49.Read(iprot);
                Alert_infos.Add(_elem49);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 51:
          if (field.Type == TType.I32) {
            Pop_up_time_interval_bhl = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 52:
          if (field.Type == TType.Map) {
            {
              // Keys are read as I32 and values as UTF8 strings, regardless of the key and value
              // types recorded in the map header.
              Telegram_restricted_npcs = new Dictionary<int, string>();
              TMap _map50 = iprot.ReadMapBegin();
              for( int _i51 = 0; _i51 < _map50.Count; ++_i51)
              {
                int _key52;
                string _val53;
                _key52 = iprot.ReadI32();
                _val53 = iprot.ReadString();
                // Repeated keys again keep the last value read.
                Telegram_restricted_npcs[_key52] = _val53;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 53:
          if (field.Type == TType.I32) {
            Ping_message_time_interval = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 54:
          if (field.Type == TType.I32) {
            Pop_up_time_interval_safe = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 55:
          if (field.Type == TType.I32) {
            Challenge_npc_pause_interval = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 56:
          if (field.Type == TType.I32) {
            Pop_up_time_interval = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 57:
          if (field.Type == TType.UTF8) {
            // Theme is a plain text setting; an empty string is stored and flagged like any other
            // value.
            Theme = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 58:
          if (field.Type == TType.Bool) {
            Disable_verify_debug = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 59:
          if (field.Type == TType.Bool) {
            Disable_verify_method_swap = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 60:
          if (field.Type == TType.I32) {
            Time_lapse_for_quit = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 61:
          if (field.Type == TType.Bool) {
            Enable_tapjoy = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 62:
          if (field.Type == TType.Bool) {
            Enable_flurry = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 63:
          if (field.Type == TType.Bool) {
            Enable_adcolony = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 64:
          if (field.Type == TType.Bool) {
            Enable_chartboost = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 65:
          if (field.Type == TType.Bool) {
            Display_agc = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 66:
          if (field.Type == TType.Bool) {
            Display_fb = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 67:
          if (field.Type == TType.Bool) {
            Block_btn_when_buy = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 68:
          if (field.Type == TType.Struct) {
            // Field 68 builds a new message object and lets it read its own nested fields.
            Logs_configure = new GetLogsSystemConfigureMessage();
            Logs_configure.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped rather than rejected, so a peer that sends extra fields does not
        // break this reader. Skip walks nested structs, lists and maps to find where they end.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Called for every field, matched or skipped, to close the field scope before the next
      // header is read.
      iprot.ReadFieldEnd();
    }
    // Closes the scope opened by ReadStructBegin once the stop marker has been seen.
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Serializes the settings as one struct, visiting fields in ascending ID from 1 to 68, so the
  /// output order is fixed regardless of which fields are set. Values are written as held; no range
  /// check happens.
  /// </summary>
  public void Write(TProtocol oprot) {
    // The struct name is passed to the protocol, but the numeric IDs set below are what Read
    // matches on.
    TStruct struc = new TStruct("ServerSettings");
    oprot.WriteStructBegin(struc);
    // One TField is reused for every field. Each block sets Name, Type and ID before
    // WriteFieldBegin, so none of them can carry over from the previous field.
    TField field = new TField();
    // Value-typed fields are gated by the flag alone, since they cannot be null. An unset
    // Username_max_length is omitted even though the getter would return 0.
    if (__isset.username_max_length) {
      field.Name = "username_max_length";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Username_max_length);
      oprot.WriteFieldEnd();
    }
    if (__isset.player_max_level) {
      field.Name = "player_max_level";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Player_max_level);
      oprot.WriteFieldEnd();
    }
    // Reference fields need both a non-null value and a raised flag. Checking the flag alone would
    // let a null assigned through the setter reach the list writer.
    if (All_guns != null && __isset.all_guns) {
      field.Name = "all_guns";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The header records element type Struct and the current Count. The loop must write
        // exactly that many elements, so the list must not change while Write runs.
        oprot.WriteListBegin(new TList(TType.Struct, All_guns.Count));
        foreach (Gun _iter54 in All_guns)
        {
          // Each Gun writes its own fields and stop marker inside the list.
          _iter54.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Default_weapon_slug != null && __isset.default_weapon_slug) {
      field.Name = "default_weapon_slug";
      // Text goes out as UTF8, matching the type Read expects for field 4.
      field.Type = TType.UTF8;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Default_weapon_slug);
      oprot.WriteFieldEnd();
    }
    if (__isset.saloon_max_player_number) {
      field.Name = "saloon_max_player_number";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Saloon_max_player_number);
      oprot.WriteFieldEnd();
    }
    if (__isset.max_chat_messages_count) {
      field.Name = "max_chat_messages_count";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Max_chat_messages_count);
      oprot.WriteFieldEnd();
    }
    if (__isset.fetch_unread_chat_message_interval) {
      field.Name = "fetch_unread_chat_message_interval";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Fetch_unread_chat_message_interval);
      oprot.WriteFieldEnd();
    }
    if (__isset.list_players_interval) {
      field.Name = "list_players_interval";
      field.Type = TType.I32;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(List_players_interval);
      oprot.WriteFieldEnd();
    }
    if (Goolge_analytics_web_property_id != null && __isset.goolge_analytics_web_property_id) {
      // The wire name keeps its spelling as it stands; the ID 9 is what the reader keys on.
      field.Name = "goolge_analytics_web_property_id";
      field.Type = TType.UTF8;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Goolge_analytics_web_property_id);
      oprot.WriteFieldEnd();
    }
    if (__isset.goolge_analytics_dispatch_period) {
      field.Name = "goolge_analytics_dispatch_period";
      field.Type = TType.I32;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Goolge_analytics_dispatch_period);
      oprot.WriteFieldEnd();
    }
    if (__isset.show_instruction_screen_at_first_for_new_client) {
      field.Name = "show_instruction_screen_at_first_for_new_client";
      field.Type = TType.Bool;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Show_instruction_screen_at_first_for_new_client);
      oprot.WriteFieldEnd();
    }
    if (__isset.away_interval_after_enter_saloon) {
      field.Name = "away_interval_after_enter_saloon";
      field.Type = TType.Double;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Away_interval_after_enter_saloon);
      oprot.WriteFieldEnd();
    }
    if (__isset.log_to_server) {
      field.Name = "log_to_server";
      field.Type = TType.Bool;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Log_to_server);
      oprot.WriteFieldEnd();
    }
    if (Sk_wampum_transaction_url != null && __isset.sk_wampum_transaction_url) {
      field.Name = "sk_wampum_transaction_url";
      // Bytes go out as wire type String through WriteBinary, the pairing Read uses for field 14.
      field.Type = TType.String;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Sk_wampum_transaction_url);
      oprot.WriteFieldEnd();
    }
    if (__isset.enable_adlet) {
      field.Name = "enable_adlet";
      field.Type = TType.Bool;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Enable_adlet);
      oprot.WriteFieldEnd();
    }
    if (__isset.default_aiming_mode) {
      field.Name = "default_aiming_mode";
      field.Type = TType.I32;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      // The enum is written as its underlying int, so an unnamed numeric value still round-trips.
      oprot.WriteI32((int)Default_aiming_mode);
      oprot.WriteFieldEnd();
    }
    if (__isset.gun_mode_reload_attitude_y) {
      field.Name = "gun_mode_reload_attitude_y";
      field.Type = TType.Double;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Gun_mode_reload_attitude_y);
      oprot.WriteFieldEnd();
    }
    if (__isset.acc_mode_reload_attitude_y) {
      field.Name = "acc_mode_reload_attitude_y";
      field.Type = TType.Double;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Acc_mode_reload_attitude_y);
      oprot.WriteFieldEnd();
    }
    if (__isset.opponent_move_range) {
      field.Name = "opponent_move_range";
      field.Type = TType.Double;
      field.ID = 19;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Opponent_move_range);
      oprot.WriteFieldEnd();
    }
    if (__isset.attitude_mapping_width_range) {
      field.Name = "attitude_mapping_width_range";
      field.Type = TType.Double;
      field.ID = 20;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Attitude_mapping_width_range);
      oprot.WriteFieldEnd();
    }
    if (__isset.tilt_balanced_angle) {
      field.Name = "tilt_balanced_angle";
      field.Type = TType.Double;
      field.ID = 21;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Tilt_balanced_angle);
      oprot.WriteFieldEnd();
    }
    // Nested structs are written inline after the field header and close with their own stop
    // marker.
    if (Tilt_angle_range != null && __isset.tilt_angle_range) {
      field.Name = "tilt_angle_range";
      field.Type = TType.Struct;
      field.ID = 22;
      oprot.WriteFieldBegin(field);
      Tilt_angle_range.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Gun_weight_low_pass_range != null && __isset.gun_weight_low_pass_range) {
      field.Name = "gun_weight_low_pass_range";
      field.Type = TType.Struct;
      field.ID = 23;
      oprot.WriteFieldBegin(field);
      Gun_weight_low_pass_range.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Asset_updater_meta_json_md5 != null && __isset.asset_updater_meta_json_md5) {
      field.Name = "asset_updater_meta_json_md5";
      field.Type = TType.String;
      field.ID = 24;
      oprot.WriteFieldBegin(field);
      oprot.WriteBinary(Asset_updater_meta_json_md5);
      oprot.WriteFieldEnd();
    }
    if (__isset.can_set_free) {
      field.Name = "can_set_free";
      field.Type = TType.Bool;
      field.ID = 25;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Can_set_free);
      oprot.WriteFieldEnd();
    }
    if (__isset.avg_latency_threshold) {
      field.Name = "avg_latency_threshold";
      field.Type = TType.Double;
      field.ID = 26;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Avg_latency_threshold);
      oprot.WriteFieldEnd();
    }
    if (Fb_api_key != null && __isset.fb_api_key) {
      field.Name = "fb_api_key";
      field.Type = TType.UTF8;
      field.ID = 27;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Fb_api_key);
      oprot.WriteFieldEnd();
    }
    if (Fb_secret_key != null && __isset.fb_secret_key) {
      field.Name = "fb_secret_key";
      field.Type = TType.UTF8;
      field.ID = 28;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Fb_secret_key);
      oprot.WriteFieldEnd();
    }
    if (Fb_required_perms != null && __isset.fb_required_perms) {
      field.Name = "fb_required_perms";
      field.Type = TType.List;
      field.ID = 29;
      oprot.WriteFieldBegin(field);
      {
        // String lists declare UTF8 as the element type, matching what Read takes each element to
        // be.
        oprot.WriteListBegin(new TList(TType.UTF8, Fb_required_perms.Count));
        foreach (string _iter55 in Fb_required_perms)
        {
          oprot.WriteString(_iter55);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.social_list_per_page_capacity) {
      field.Name = "social_list_per_page_capacity";
      field.Type = TType.I32;
      field.ID = 30;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Social_list_per_page_capacity);
      oprot.WriteFieldEnd();
    }
    if (__isset.message_timeout_in_duel) {
      field.Name = "message_timeout_in_duel";
      field.Type = TType.I32;
      field.ID = 31;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Message_timeout_in_duel);
      oprot.WriteFieldEnd();
    }
    if (__isset.query_server_if_news_version_larger_than) {
      field.Name = "query_server_if_news_version_larger_than";
      field.Type = TType.I32;
      field.ID = 32;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Query_server_if_news_version_larger_than);
      oprot.WriteFieldEnd();
    }
    if (__isset.disable_help_overlay) {
      field.Name = "disable_help_overlay";
      field.Type = TType.Bool;
      field.ID = 33;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Disable_help_overlay);
      oprot.WriteFieldEnd();
    }
    if (__isset.tapjoy_offers) {
      field.Name = "tapjoy_offers";
      field.Type = TType.Bool;
      field.ID = 34;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Tapjoy_offers);
      oprot.WriteFieldEnd();
    }
    if (__isset.enable_tapjoy_offers) {
      field.Name = "enable_tapjoy_offers";
      field.Type = TType.Bool;
      field.ID = 35;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Enable_tapjoy_offers);
      oprot.WriteFieldEnd();
    }
    if (__isset.run_from_challenge_cost_energy_level) {
      field.Name = "run_from_challenge_cost_energy_level";
      field.Type = TType.I32;
      field.ID = 36;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Run_from_challenge_cost_energy_level);
      oprot.WriteFieldEnd();
    }
    if (Log_flags != null && __isset.log_flags) {
      field.Name = "log_flags";
      field.Type = TType.List;
      field.ID = 37;
      oprot.WriteFieldBegin(field);
      {
        // Each bool is written in list order, so position-based meaning survives.
        oprot.WriteListBegin(new TList(TType.Bool, Log_flags.Count));
        foreach (bool _iter56 in Log_flags)
        {
          oprot.WriteBool(_iter56);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.enable_appcircle_offers) {
      field.Name = "enable_appcircle_offers";
      field.Type = TType.Bool;
      field.ID = 38;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Enable_appcircle_offers);
      oprot.WriteFieldEnd();
    }
    if (__isset.show_iap_buttons_above_offers_button) {
      field.Name = "show_iap_buttons_above_offers_button";
      field.Type = TType.Bool;
      field.ID = 39;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Show_iap_buttons_above_offers_button);
      oprot.WriteFieldEnd();
    }
    if (Check_assets != null && __isset.check_assets) {
      field.Name = "check_assets";
      field.Type = TType.List;
      field.ID = 40;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.UTF8, Check_assets.Count));
        foreach (string _iter57 in Check_assets)
        {
          oprot.WriteString(_iter57);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Appcircle_prices != null && __isset.appcircle_prices) {
      field.Name = "appcircle_prices";
      field.Type = TType.Map;
      field.ID = 41;
      oprot.WriteFieldBegin(field);
      {
        // The map header declares I32 keys, I32 values and the current entry count.
        oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, Appcircle_prices.Count));
        // Entries are emitted in the dictionary's enumeration order, which is not sorted. Each
        // value is looked up by its key, so each key is followed directly by its value.
        foreach (int _iter58 in Appcircle_prices.Keys)
        {
          oprot.WriteI32(_iter58);
          oprot.WriteI32(Appcircle_prices[_iter58]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Appcircle_video_hook != null && __isset.appcircle_video_hook) {
      field.Name = "appcircle_video_hook";
      field.Type = TType.UTF8;
      field.ID = 42;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Appcircle_video_hook);
      oprot.WriteFieldEnd();
    }
    if (__isset.appcircle_video_reward) {
      field.Name = "appcircle_video_reward";
      field.Type = TType.I32;
      field.ID = 43;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Appcircle_video_reward);
      oprot.WriteFieldEnd();
    }
    if (Saloon_avatars != null && __isset.saloon_avatars) {
      field.Name = "saloon_avatars";
      field.Type = TType.UTF8;
      // IDs jump from 43 to 48 here, mirroring Read, which has no cases for 44 to 47.
      field.ID = 48;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Saloon_avatars);
      oprot.WriteFieldEnd();
    }
    if (Fb_api_id != null && __isset.fb_api_id) {
      field.Name = "fb_api_id";
      field.Type = TType.UTF8;
      field.ID = 49;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Fb_api_id);
      oprot.WriteFieldEnd();
    }
    if (Alert_infos != null && __isset.alert_infos) {
      field.Name = "alert_infos";
      field.Type = TType.List;
      field.ID = 50;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Alert_infos.Count));
        foreach (NotificationAlertInfo _iter59 in Alert_infos)
        {
          _iter59.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.pop_up_time_interval_bhl) {
      field.Name = "pop_up_time_interval_bhl";
      field.Type = TType.I32;
      field.ID = 51;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Pop_up_time_interval_bhl);
      oprot.WriteFieldEnd();
    }
    if (Telegram_restricted_npcs != null && __isset.telegram_restricted_npcs) {
      field.Name = "telegram_restricted_npcs";
      field.Type = TType.Map;
      field.ID = 52;
      oprot.WriteFieldBegin(field);
      {
        // Same layout as field 41, but with UTF8 values.
        oprot.WriteMapBegin(new TMap(TType.I32, TType.UTF8, Telegram_restricted_npcs.Count));
        foreach (int _iter60 in Telegram_restricted_npcs.Keys)
        {
          oprot.WriteI32(_iter60);
          oprot.WriteString(Telegram_restricted_npcs[_iter60]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.ping_message_time_interval) {
      field.Name = "ping_message_time_interval";
      field.Type = TType.I32;
      field.ID = 53;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Ping_message_time_interval);
      oprot.WriteFieldEnd();
    }
    if (__isset.pop_up_time_interval_safe) {
      field.Name = "pop_up_time_interval_safe";
      field.Type = TType.I32;
      field.ID = 54;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Pop_up_time_interval_safe);
      oprot.WriteFieldEnd();
    }
    if (__isset.challenge_npc_pause_interval) {
      field.Name = "challenge_npc_pause_interval";
      field.Type = TType.I32;
      field.ID = 55;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Challenge_npc_pause_interval);
      oprot.WriteFieldEnd();
    }
    if (__isset.pop_up_time_interval) {
      field.Name = "pop_up_time_interval";
      field.Type = TType.I32;
      field.ID = 56;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Pop_up_time_interval);
      oprot.WriteFieldEnd();
    }
    // Theme is written only when it is non-null and flagged, so an empty string still goes out
    // while null does not.
    if (Theme != null && __isset.theme) {
      field.Name = "theme";
      field.Type = TType.UTF8;
      field.ID = 57;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Theme);
      oprot.WriteFieldEnd();
    }
    if (__isset.disable_verify_debug) {
      field.Name = "disable_verify_debug";
      field.Type = TType.Bool;
      field.ID = 58;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Disable_verify_debug);
      oprot.WriteFieldEnd();
    }
    if (__isset.disable_verify_method_swap) {
      field.Name = "disable_verify_method_swap";
      field.Type = TType.Bool;
      field.ID = 59;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Disable_verify_method_swap);
      oprot.WriteFieldEnd();
    }
    if (__isset.time_lapse_for_quit) {
      field.Name = "time_lapse_for_quit";
      field.Type = TType.I32;
      field.ID = 60;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Time_lapse_for_quit);
      oprot.WriteFieldEnd();
    }
    if (__isset.enable_tapjoy) {
      field.Name = "enable_tapjoy";
      field.Type = TType.Bool;
      field.ID = 61;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Enable_tapjoy);
      oprot.WriteFieldEnd();
    }
    if (__isset.enable_flurry) {
      field.Name = "enable_flurry";
      field.Type = TType.Bool;
      field.ID = 62;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Enable_flurry);
      oprot.WriteFieldEnd();
    }
    if (__isset.enable_adcolony) {
      field.Name = "enable_adcolony";
      field.Type = TType.Bool;
      field.ID = 63;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Enable_adcolony);
      oprot.WriteFieldEnd();
    }
    if (__isset.enable_chartboost) {
      field.Name = "enable_chartboost";
      field.Type = TType.Bool;
      field.ID = 64;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Enable_chartboost);
      oprot.WriteFieldEnd();
    }
    if (__isset.display_agc) {
      field.Name = "display_agc";
      field.Type = TType.Bool;
      field.ID = 65;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Display_agc);
      oprot.WriteFieldEnd();
    }
    if (__isset.display_fb) {
      field.Name = "display_fb";
      field.Type = TType.Bool;
      field.ID = 66;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Display_fb);
      oprot.WriteFieldEnd();
    }
    if (__isset.block_btn_when_buy) {
      field.Name = "block_btn_when_buy";
      field.Type = TType.Bool;
      field.ID = 67;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Block_btn_when_buy);
      oprot.WriteFieldEnd();
    }
    // Field 68, the last one, is written as a nested struct.
    if (Logs_configure != null && __isset.logs_configure) {
      field.Name = "logs_configure";
      field.Type = TType.Struct;
      field.ID = 68;
      oprot.WriteFieldBegin(field);
      Logs_configure.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // The stop marker is what ends the reader's loop. Omitting it would make Read consume bytes
    // belonging to whatever follows.
    oprot.WriteFieldStop();
    // Closes the struct scope opened with WriteStructBegin.
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Builds a one-line debug string of every setting in field order, ignoring the __isset flags.
  /// Unset value fields print as 0 or False, and unset references print as nothing.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ServerSettings(");
    __sb.Append("Username_max_length: ");
    // Numbers go through Append overloads, so the double fields further down are formatted with
    // the current culture.
    __sb.Append(Username_max_length);
    __sb.Append(",Player_max_level: ");
    __sb.Append(Player_max_level);
    __sb.Append(",All_guns: ");
    // Lists are passed to Append(object), which prints the list's type name rather than its
    // elements; a null list appends nothing.
    __sb.Append(All_guns);
    __sb.Append(",Default_weapon_slug: ");
    __sb.Append(Default_weapon_slug);
    __sb.Append(",Saloon_max_player_number: ");
    __sb.Append(Saloon_max_player_number);
    __sb.Append(",Max_chat_messages_count: ");
    __sb.Append(Max_chat_messages_count);
    __sb.Append(",Fetch_unread_chat_message_interval: ");
    __sb.Append(Fetch_unread_chat_message_interval);
    __sb.Append(",List_players_interval: ");
    __sb.Append(List_players_interval);
    __sb.Append(",Goolge_analytics_web_property_id: ");
    __sb.Append(Goolge_analytics_web_property_id);
    __sb.Append(",Goolge_analytics_dispatch_period: ");
    __sb.Append(Goolge_analytics_dispatch_period);
    __sb.Append(",Show_instruction_screen_at_first_for_new_client: ");
    __sb.Append(Show_instruction_screen_at_first_for_new_client);
    __sb.Append(",Away_interval_after_enter_saloon: ");
    __sb.Append(Away_interval_after_enter_saloon);
    __sb.Append(",Log_to_server: ");
    __sb.Append(Log_to_server);
    __sb.Append(",Sk_wampum_transaction_url: ");
    // Byte arrays also print as their type name, not their contents.
    __sb.Append(Sk_wampum_transaction_url);
    __sb.Append(",Enable_adlet: ");
    __sb.Append(Enable_adlet);
    __sb.Append(",Default_aiming_mode: ");
    __sb.Append(Default_aiming_mode);
    __sb.Append(",Gun_mode_reload_attitude_y: ");
    __sb.Append(Gun_mode_reload_attitude_y);
    __sb.Append(",Acc_mode_reload_attitude_y: ");
    __sb.Append(Acc_mode_reload_attitude_y);
    __sb.Append(",Opponent_move_range: ");
    __sb.Append(Opponent_move_range);
    __sb.Append(",Attitude_mapping_width_range: ");
    __sb.Append(Attitude_mapping_width_range);
    __sb.Append(",Tilt_balanced_angle: ");
    __sb.Append(Tilt_balanced_angle);
    __sb.Append(",Tilt_angle_range: ");
    // Nested structs are null-checked, so a missing vector shows as <null> instead of an empty
    // slot.
    __sb.Append(Tilt_angle_range== null ? "<null>" : Tilt_angle_range.ToString());
    __sb.Append(",Gun_weight_low_pass_range: ");
    __sb.Append(Gun_weight_low_pass_range== null ? "<null>" : Gun_weight_low_pass_range.ToString());
    __sb.Append(",Asset_updater_meta_json_md5: ");
    __sb.Append(Asset_updater_meta_json_md5);
    __sb.Append(",Can_set_free: ");
    __sb.Append(Can_set_free);
    __sb.Append(",Avg_latency_threshold: ");
    __sb.Append(Avg_latency_threshold);
    __sb.Append(",Fb_api_key: ");
    __sb.Append(Fb_api_key);
    __sb.Append(",Fb_secret_key: ");
    __sb.Append(Fb_secret_key);
    __sb.Append(",Fb_required_perms: ");
    __sb.Append(Fb_required_perms);
    __sb.Append(",Social_list_per_page_capacity: ");
    __sb.Append(Social_list_per_page_capacity);
    __sb.Append(",Message_timeout_in_duel: ");
    __sb.Append(Message_timeout_in_duel);
    __sb.Append(",Query_server_if_news_version_larger_than: ");
    __sb.Append(Query_server_if_news_version_larger_than);
    __sb.Append(",Disable_help_overlay: ");
    __sb.Append(Disable_help_overlay);
    __sb.Append(",Tapjoy_offers: ");
    __sb.Append(Tapjoy_offers);
    __sb.Append(",Enable_tapjoy_offers: ");
    __sb.Append(Enable_tapjoy_offers);
    __sb.Append(",Run_from_challenge_cost_energy_level: ");
    __sb.Append(Run_from_challenge_cost_energy_level);
    __sb.Append(",Log_flags: ");
    __sb.Append(Log_flags);
    __sb.Append(",Enable_appcircle_offers: ");
    __sb.Append(Enable_appcircle_offers);
    __sb.Append(",Show_iap_buttons_above_offers_button: ");
    __sb.Append(Show_iap_buttons_above_offers_button);
    __sb.Append(",Check_assets: ");
    __sb.Append(Check_assets);
    __sb.Append(",Appcircle_prices: ");
    // Dictionaries print as their type name as well.
    __sb.Append(Appcircle_prices);
    __sb.Append(",Appcircle_video_hook: ");
    __sb.Append(Appcircle_video_hook);
    __sb.Append(",Appcircle_video_reward: ");
    __sb.Append(Appcircle_video_reward);
    __sb.Append(",Saloon_avatars: ");
    __sb.Append(Saloon_avatars);
    __sb.Append(",Fb_api_id: ");
    __sb.Append(Fb_api_id);
    __sb.Append(",Alert_infos: ");
    __sb.Append(Alert_infos);
    __sb.Append(",Pop_up_time_interval_bhl: ");
    __sb.Append(Pop_up_time_interval_bhl);
    __sb.Append(",Telegram_restricted_npcs: ");
    __sb.Append(Telegram_restricted_npcs);
    __sb.Append(",Ping_message_time_interval: ");
    __sb.Append(Ping_message_time_interval);
    __sb.Append(",Pop_up_time_interval_safe: ");
    __sb.Append(Pop_up_time_interval_safe);
    __sb.Append(",Challenge_npc_pause_interval: ");
    __sb.Append(Challenge_npc_pause_interval);
    __sb.Append(",Pop_up_time_interval: ");
    __sb.Append(Pop_up_time_interval);
    __sb.Append(",Theme: ");
    __sb.Append(Theme);
    __sb.Append(",Disable_verify_debug: ");
    __sb.Append(Disable_verify_debug);
    __sb.Append(",Disable_verify_method_swap: ");
    __sb.Append(Disable_verify_method_swap);
    __sb.Append(",Time_lapse_for_quit: ");
    __sb.Append(Time_lapse_for_quit);
    __sb.Append(",Enable_tapjoy: ");
    __sb.Append(Enable_tapjoy);
    __sb.Append(",Enable_flurry: ");
    __sb.Append(Enable_flurry);
    __sb.Append(",Enable_adcolony: ");
    __sb.Append(Enable_adcolony);
    __sb.Append(",Enable_chartboost: ");
    __sb.Append(Enable_chartboost);
    __sb.Append(",Display_agc: ");
    __sb.Append(Display_agc);
    __sb.Append(",Display_fb: ");
    __sb.Append(Display_fb);
    __sb.Append(",Block_btn_when_buy: ");
    __sb.Append(Block_btn_when_buy);
    __sb.Append(",Logs_configure: ");
    // The last nested struct uses the same <null> convention.
    __sb.Append(Logs_configure== null ? "<null>" : Logs_configure.ToString());
    __sb.Append(")");
    // Returns the assembled string; building it never changes any field or flag.
    return __sb.ToString();
  }

}

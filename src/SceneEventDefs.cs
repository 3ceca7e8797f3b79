/// <summary>
/// Listado de eventos que pueden lanzar las escenas que usan puntos (moneditas)
/// </summary>
public static class SceneEventDefs
{
    // Identificador de evento para Catering slot. Necesario para la recompensa comun de la escena
    public const string EVENT_ID_SLOT = "SceneEventSlot";    

    // Eventos de slot de catering. No existen slots en cada escena, si slots que se van comiendo el decorado, lo que sea
    public const string EVENT_CATERING_SLOT_1 =  "1";
    /// <summary>
    /// The slot values repeat the BODYSHOP and KINDERGARTEN values, "1" to "3", so a value only has
    /// meaning together with its event id.
    /// </summary>
    public const string EVENT_CATERING_SLOT_2 = "2";
    public const string EVENT_CATERING_SLOT_3 = "3";

    /// <summary>
    /// These are static readonly rather than const, so they cannot be used as switch case labels.
    /// </summary>
    public static readonly string EVENT_CHANGE_STATE = "SceneEventChangeState";
    public static readonly string EVENT_ACTION_COUNT = "SceneEventActionCount";

    public static readonly string EVENT_BODYSHOP_1 = "1";
    public static readonly string EVENT_BODYSHOP_2 = "2";
    public static readonly string EVENT_BODYSHOP_3 = "3";

    public static readonly string EVENT_KINDERGARTEN_1 = "1";
    public static readonly string EVENT_KINDERGARTEN_2 = "2";
    public static readonly string EVENT_KINDERGARTEN_3 = "3";
}

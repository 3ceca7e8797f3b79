using System;
using System.Collections.Generic;

/// <summary>
/// Root of the payments JSON. Its field names must match the JSON keys, because LitJson maps them
/// by name.
/// </summary>
[Serializable]
public class PaymentsConfig
{
	public string defaultConfigId; //define la configuracion por defecto que se usa en caso de que el usuario no esta dentro de un ABTest
	public PaymentsDeviceConfig commonConfig; //configuracion comun de todos los dispositivos
	public PaymentsDeviceConfig[] devicesConfig; //configuraciones especificas por device
}

[Serializable]
public class PaymentsDeviceConfig
{
	public string deviceId; //define que el deviceId por el que se esta configurando (es el id que hay en el archivo de config del GOA, en el atributo family)
	public string version; // version de configuracion. Se usa para saber cuando se esta usando esta configuracion
	public int backgroundTimeForResetVideo; //Tiempo máximo en background para desbloquear una escena con video
	public PaymentConfigItem[] payments; //pagos disponibles para este dispositivo
	public string[] virtualPayments; // Array de strings con los ids de los pagos que son virtuales. Es decir, sólo presentes en el juego.
	public ImagesConfig[] imagesConfig; //atributos de las imagenes usadas por el botón de restore
	public PopUpConfigItem[] popUpConfig; //configuracion de los popups, definiendo que botones se mostraran por cada popup
	public VersionConfig[] versionConfig; //configuracion para saber que botones se mostraran alas buttons de popupFrame se les asigna un button del popUpVersionButtonsConfig si la versión activa es la misma
	public PurchaseLockExpirationConfig[] purchaseLockExpirationConfig; //configuracion de que pasa cuando el purchaseLock ha expirado
	public ABTestConfigItem[] configABTest; //Configuraciones custom para una feature de ABTest (cada una debe tener un id que sea referenciado desde el gop)
	public AutoShowStoreConfig[] autoShowStoreConfig; // Actívamos el autoShow o no con sus reglas de config

	/// <summary>
	/// Matching ignores case. Items with an empty id are skipped, and the first match wins.
	/// configABTest must not be null here, or the foreach throws.
	/// </summary>
	public ABTestConfigItem GetConfigABTest(string abTestConfigId)
	{
		if (string.IsNullOrEmpty(abTestConfigId))
		{
			return null;
		}
		string id = abTestConfigId.ToUpper();
		ABTestConfigItem abTestItem = null;
		foreach(ABTestConfigItem item in configABTest)
		{
			var auxId = item.id;
		
			if (string.IsNullOrEmpty(auxId))
			{
				continue;
			}
			if (auxId.ToUpper() == id)
			{
				abTestItem = item;
				break;
			}
		}

		return abTestItem;
	}

	/// <summary>
	/// Only the first entry counts; extra entries are ignored. Returns null when the array is
	/// missing or empty. The next three getters follow the same rule.
	/// </summary>
	public ImagesConfig GetImagesConfig()
	{
		ImagesConfig config = null;
		if (imagesConfig != null && imagesConfig.Length > 0)
		{
			config = imagesConfig[0];
		}

		return config;
	}

	public VersionConfig GetVersionConfig()
	{
		VersionConfig config = null;
		if (versionConfig != null && versionConfig.Length > 0)
		{
			config = versionConfig[0];
		}
		
		return config;
	}

	public PurchaseLockExpirationConfig GetPurchaseLockExpirationConfig()
	{
		PurchaseLockExpirationConfig config = null;
		if (purchaseLockExpirationConfig != null && purchaseLockExpirationConfig.Length > 0)
		{
			config = purchaseLockExpirationConfig[0];
		}

		return config;
	}

	public AutoShowStoreConfig GetAutoShowStoreConfig()
	{
		AutoShowStoreConfig config = null;
		if (autoShowStoreConfig != null && autoShowStoreConfig.Length > 0)
		{
			config = autoShowStoreConfig[0];
		}
		
		return config;
	}
}

[Serializable]
public class PurchaseLockExpirationConfig
{
	public int expiredHoursToDisablePurchaseLock; // Tiempo (en horas) de expire para quitar el bloqueo del purchaseLock
	public SceneBehaviourLockConfig[] scenesBehavioursAfterExpireConfig; // Comportamiento de lockers de las escenas cuando el purchaseLock esta en modo de expire.

	/// <summary>
	/// Deep copy, so editing the copy leaves the source unchanged.
	/// scenesBehavioursAfterExpireConfig must not be null.
	/// </summary>
	public PurchaseLockExpirationConfig GetCopy()
	{
		var copy = new PurchaseLockExpirationConfig();
		copy.expiredHoursToDisablePurchaseLock = expiredHoursToDisablePurchaseLock;
		copy.scenesBehavioursAfterExpireConfig = new SceneBehaviourLockConfig[scenesBehavioursAfterExpireConfig.Length];
		for (int i = 0; i < scenesBehavioursAfterExpireConfig.Length; i++)
		{
			copy.scenesBehavioursAfterExpireConfig[i] = scenesBehavioursAfterExpireConfig[i].GetCopy();
		}

		return copy;
	}
}

[Serializable]
public class SceneBehaviourLockConfig
{
	public string sceneId; // Id de la escena a la que hace referencia la configuración
	public bool activeExpiration ;// Activa el feature de sceneExpiration
	public LockTargetModeEnum videoLockMode; // Modo de lock del video de la escena al activar el purchaseLock

	public SceneBehaviourLockConfig GetCopy()
	{
		return new SceneBehaviourLockConfig()
		{
			sceneId = this.sceneId,
			activeExpiration = activeExpiration,
			videoLockMode = this.videoLockMode
		};
	}
}

[Serializable]
public class ImagesConfig
{
	public string version; // Version de las imagenes de la tienda
	public string imagesPath; // Carpeta donde estan las imagenes
	public string[] languages; // Lista de idiomas que las imagenes soportan
}

[Serializable]
public class VersionConfig
{
	public PaymentHierarchyItem[] hierarchy; // hierarchy de botones de la tienda
	public PopUpButtonConfigItem[] popUpButtonsConfig; // lista de configs para cada uno de los botones del popup

	// Cache para agilizar en busqueda
	private Dictionary<string, PaymentHierarchyItem> hierarchyDict; 
	private Dictionary<string, PopUpButtonConfigItem> popUpButtonsDict; 

	/// <summary>
	/// The lookup map is built on first use and then cached. Changes to hierarchy after that are
	/// not seen. If hierarchy is null the map is never built, and TryGetValue then throws.
	/// </summary>
	public PaymentHierarchyItem GetHierarchyItem(string paymentId)
	{
		if (string.IsNullOrEmpty(paymentId))
		{
			return null;
		}

		PaymentHierarchyItem result = null;
		if (hierarchyDict == null)
		{
			FillHierarchyDict();
		}
		hierarchyDict.TryGetValue(paymentId, out result);
		return result;
	}

	public PopUpButtonConfigItem GetPopUpButtonItem(string popupButtonId)
	{
		if (string.IsNullOrEmpty(popupButtonId))
		{
			return null;
		}

		PopUpButtonConfigItem result = null;
		if (popUpButtonsDict == null)
		{
			FillPopupButtonsDict();
		}
		popUpButtonsDict.TryGetValue(popupButtonId, out result);
		return result;
	}

	private void FillHierarchyDict()
	{
		if (hierarchy == null)
		{
			return;
		}

		hierarchyDict = new Dictionary<string, PaymentHierarchyItem>();
		for (int i = 0; i < hierarchy.Length; i++)
		{
			// For duplicate ids the first entry is kept and later ones are skipped. An entry with
			// a null paymentId makes the Dictionary throw.
			if(!hierarchyDict.ContainsKey(hierarchy[i].paymentId))
			{
				hierarchyDict.Add(hierarchy[i].paymentId, hierarchy[i]);
			}
		}
	}

	private void FillPopupButtonsDict()
	{
		if (popUpButtonsConfig == null)
		{
			return;
		}

		popUpButtonsDict = new Dictionary<string, PopUpButtonConfigItem>();
		for (int i = 0; i < popUpButtonsConfig.Length; i++)
		{
			// Here too, the first entry wins for a duplicated popupButtonId.
			if(!popUpButtonsDict.ContainsKey(popUpButtonsConfig[i].popupButtonId))
			{
				popUpButtonsDict.Add(popUpButtonsConfig[i].popupButtonId, popUpButtonsConfig[i]);
			}
		}
	}
}

[Serializable]
public class ABTestConfigItem
{
	public string id; //debe matchear con el atributo que hay en el archivo de config.json del GOP
	public LockConfigItem[] lockConfig; //configuracion para uno o mas botones concretos.

	/// <summary>
	/// Deep copy of the lock entries. lockConfig must not be null.
	/// </summary>
	public ABTestConfigItem GetCopy()
	{
		var copy = new ABTestConfigItem();
		copy.id = id;
		copy.lockConfig = new LockConfigItem[lockConfig.Length];
		for (int i = 0; i < lockConfig.Length; i++)
		{
			copy.lockConfig[i] = lockConfig[i].GetCopy();
		}

		return copy;
	}
}

[Serializable]
public class PaymentConfigItem
{
	public string paymentId; //debe ser el mismo id que tiene el payment en el GOP
	public bool free; //indica si un payment esta bloqueado o es libre au niveles de PurchaseLock y de PayForFree
}

[Serializable]
public class PaymentHierarchyItem
{
	public string paymentId; //debe ser el mismo id que tiene el payment en el GOP
	public string[] children; //links con otros items de la jerarquia

	/// <summary>
	/// Copies children element by element, so the two arrays are independent. A null children array
	/// stays null in the copy.
	/// </summary>
	public PaymentHierarchyItem Copy()
	{
		var copy = new PaymentHierarchyItem
		{
			paymentId = this.paymentId
		};
		if (children != null)
		{
			copy.children = new string[children.Length];
			for (int i = 0; i < children.Length; i++)
			{
				copy.children[i] = children[i];
			}
		}

		return copy;
	}
}

[Serializable]
public class PopUpConfigItem
{
	public string popupId; //debe ser el mismo id que tiene el popUp en el GOP
	public string[] popupButtonIds;
}

[Serializable]
public class PopUpButtonConfigItem
{
	public string popupButtonId; //debe ser el mismo id que tiene el popUpButton en el GOP
	public string payment; //debe ser el mismo id que tiene el payment en el GOP
	public PopUpButtonConfigItem Copy()
	{
		return new PopUpButtonConfigItem()
		{
			popupButtonId = this.popupButtonId,
			payment = this.payment
		};
	}
}

[Serializable]
public class LockConfigItem
{
	public string sceneId; //debe ser el mismo id que tiene la escena en el GOP
	public LockTargetModeEnum lockTargetMode; //define el modo de bloqueo del target
	public LockModeEnum lockMode; //define el tipo de bloqueo de la escena sy esta activada
	public LockTriggerModeEnum sceneTargetTriggerMode; //Define como se activara la target de la escena en una lockScene de 2 pasos
	public int lockTargetTriggerTime; //En caso de sceneTarguetTriggerMode = TimerTrigger este es el tiempo que tardará la escena en hacer visible su target Si sceneTarguetTriggerModes es 0
	public int freeSessions; //numero de sesiones gratuitas
	public GenericParameterItem[] customParameters; //parametros genericos para customizar cada escena con este sistema

	/// <summary>
	/// customParameters must be non-null. An empty array copies to an empty array.
	/// </summary>
	public LockConfigItem GetCopy()
	{
		var copy = new LockConfigItem();
		copy.sceneId = this.sceneId;
		copy.lockTargetMode = this.lockTargetMode;
		copy.lockMode = this.lockMode;
		copy.sceneTargetTriggerMode = this.sceneTargetTriggerMode;
		copy.lockTargetTriggerTime = this.lockTargetTriggerTime;
		copy.freeSessions = this.freeSessions;
		copy.customParameters = new GenericParameterItem[customParameters.Length];
		for (int i = 0; i < customParameters.Length; i++)
		{
			copy.customParameters[i] = customParameters[i].GetCopy();
		}

		return copy;
	}
}

[Serializable]
public class GenericParameterItem
{
	public string parameterId; //id del parámetro
	public string parameterValue; //valor del parámetro

	public GenericParameterItem GetCopy()
	{
		return new GenericParameterItem()
		{
			parameterId = this.parameterId,
			parameterValue = this.parameterValue
		};
	}
}

[Serializable]
public class AutoShowStoreConfig
{
	public bool active;
	public int[] times;
}

/*
 * Chooses the lock trigger class from a scene id and a trigger mode. For EVENT_TRIGGER, baby shop,
 * catering and kindergarten use a slot-state trigger, while body paint, dress-up and pharmacy use
 * an action-count trigger. Those last three use a slot-plus-timer trigger for MIX_TRIGGER. Every
 * other combination, including unknown scenes, gets the time-only base trigger.
 */
using UnityEngine;


    public static class LockSceneTriggerFactory
    {
        /// <summary>
        /// Scene ids are compared with string equality in a fixed order, and the first match wins.
        /// </summary>
        public static LockSceneTriggerBase GetLockSceneTrigger(string sceneId, LockTriggerModeEnum triggerMode, LockTriggerData triggerData)
        {
            if (sceneId == ScenesDefinitions.SCENE_BABYSHOP)
            {
                return GetTriggerForBabyShop(triggerMode, triggerData);
            }

            if (sceneId == ScenesDefinitions.SCENE_BODYPAINT)
            {
                return GetTriggerForBodyPaint(triggerMode, triggerData);
            }

            if (sceneId == ScenesDefinitions.SCENE_CATERING)
            {
                return GetTriggerForCatering(triggerMode, triggerData);
            }

            if (sceneId == ScenesDefinitions.SCENE_DRESSUP)
            {
                return GetTriggerForDressUp(triggerMode, triggerData);
            }

            if (sceneId == ScenesDefinitions.SCENE_KINDERGARTEN)
            {
                return GetTriggerForKindergarten(triggerMode, triggerData);
            }

            if (sceneId == ScenesDefinitions.SCENE_PHARMACY)
            {
                return GetTriggerForPharmacy(triggerMode, triggerData);
            }

            // Unknown scene ids still get a trigger rather than null, so callers never need a null
            // check.
            return new LockSceneTriggerBase(triggerData);
        }

        private static LockSceneTriggerBase GetTriggerForBabyShop(LockTriggerModeEnum triggerMode, LockTriggerData triggerData)
        {
            if (triggerMode == LockTriggerModeEnum.EVENT_TRIGGER)
            {
                // LockSlot reads customData['Slot'] in its constructor, so trigger data for this
                // scene must carry that key or construction throws.
                return new LockSlot(triggerData);
            }

            return new LockSceneTriggerBase(triggerData);
        }

        /// <summary>
        /// This scene's event triggers need 'ActionCount', but its mix triggers are slot timers and
        /// need 'Slot'.
        /// </summary>
        private static LockSceneTriggerBase GetTriggerForBodyPaint(LockTriggerModeEnum triggerMode, LockTriggerData triggerData)
        {
            if (triggerMode == LockTriggerModeEnum.EVENT_TRIGGER)
            {
                return new LockActionCount(triggerData);
            }

            if(triggerMode == LockTriggerModeEnum.MIX_TRIGGER)
            {
                // LockSlotTimer fires on either the slot state or elapsed time, whichever comes
                // first.
                return new LockSlotTimer(triggerData);
            }

            return new LockSceneTriggerBase(triggerData);
        }

        private static LockSceneTriggerBase GetTriggerForCatering(LockTriggerModeEnum triggerMode, LockTriggerData triggerData)
        {
             if (triggerMode == LockTriggerModeEnum.EVENT_TRIGGER)
            {
                return new LockSlot(triggerData);
            }

            return new LockSceneTriggerBase(triggerData);
        }

        private static LockSceneTriggerBase GetTriggerForDressUp(LockTriggerModeEnum triggerMode, LockTriggerData triggerData)
        {
            // Same mapping as body paint: action count for events, slot timer for mixed mode.
            if (triggerMode == LockTriggerModeEnum.EVENT_TRIGGER)
            {
                return new LockActionCount(triggerData);
            }

            if(triggerMode == LockTriggerModeEnum.MIX_TRIGGER)
            {
                return new LockSlotTimer(triggerData);
            }

            return new LockSceneTriggerBase(triggerData);
        }

        private static LockSceneTriggerBase GetTriggerForKindergarten(LockTriggerModeEnum triggerMode, LockTriggerData triggerData)
        {
            if (triggerMode == LockTriggerModeEnum.EVENT_TRIGGER)
            {
                return new LockSlot(triggerData);
            }

            return new LockSceneTriggerBase(triggerData);
        }

        private static LockSceneTriggerBase GetTriggerForPharmacy(LockTriggerModeEnum triggerMode, LockTriggerData triggerData)
        {
            // Same mapping as body paint and dress-up.
            if (triggerMode == LockTriggerModeEnum.EVENT_TRIGGER)
            {
                return new LockActionCount(triggerData);
            }

            if(triggerMode == LockTriggerModeEnum.MIX_TRIGGER)
            {
                return new LockSlotTimer(triggerData);
            }

            return new LockSceneTriggerBase(triggerData);
        }
    }

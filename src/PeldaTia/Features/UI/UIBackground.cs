using System;
using UnityEngine;
using UnityEngine.Events;
using PeldaTia.Core;

namespace PeldaTia.Features.UI
{
    /// <summary>
    /// Фон для окна UIScreen-а - полупрозрачное, но хороший, фон
    /// </summary>
    public class UIBackground : MonoBehaviour
    {
        private CanvasGroup canvasGroup;
        private float normalizeHandlerTime;
        /// <summary>
        /// At 3 per second a full fade takes about 1/3 s.
        /// </summary>
        private const float handlersSpeed = 3; // Время показа окошка - frac{1}{this}
        private Action<float> updateHandler;

        [SerializeField]
        private UIController.ScreenTypes[] targetScreens = new UIController.ScreenTypes[]
        {
                UIController.ScreenTypes.none,
                UIController.ScreenTypes.transition,
                UIController.ScreenTypes.map,
                UIController.ScreenTypes.province,
                UIController.ScreenTypes.arena,
                UIController.ScreenTypes.profile,
                UIController.ScreenTypes.settings,
                UIController.ScreenTypes.news,
                UIController.ScreenTypes.bankScreen,
                UIController.ScreenTypes.statUpgrades
        };

        void Start()
        {
            // Initialization is retried every frame until GameManager and its UI controller exist.
            updateHandler = InitHandler;
        }

        void Update()
        {
            updateHandler?.Invoke(Time.deltaTime);
        }

        private void OnDestroy()
        {
            // Guards against teardown order where the manager is destroyed first.
            if (GameManager.Instance == null || GameManager.Instance.UIControl == null)
                return;

            GameManager.Instance.UIControl.OnSwitchScreen.RemoveListener(OnSwitchScreen);
        }

        /// <summary>
        /// Поиск GameManager-а
        /// </summary>
        private void InitHandler(float deltaTime)
        {
            // Если GameManager-а не было, то выходим
            if (GameManager.Instance == null || GameManager.Instance.UIControl == null)
                return;

            // Отключаем обработчик инициализации
            updateHandler = null;
            // Вытаскиваем CanvasGroup - нам нужен alpha
            canvasGroup = GetComponent<CanvasGroup>();
            // Добавляем слушателя на переключения экрана
            GameManager.Instance.UIControl.OnSwitchScreen.AddListener(OnSwitchScreen);
            // Проверяем какой сейчас экран, и применяем нужные показатели 
            OnSwitchScreen();
        }

        /// <summary>
        /// Вызывается при смене экрана. Может изменить видимость фона
        /// </summary>
        private void OnSwitchScreen()
        {
            UIController.ScreenTypes crntScr = GameManager.Instance.UIControl.CurrentScreen.ScreenType;

            // Проверяем видимость
            foreach (var item in targetScreens)
            {
                // Any listed screen type turns the background on; any other screen hides it.
                if (item != crntScr)
                    continue;

                // Разрешаем увеличивать видимость
                normalizeHandlerTime = 0f;
                updateHandler = ShowingHandler;
                return;
            }

            // Запрещаем
            normalizeHandlerTime = 0f;
            updateHandler = HidingHandler;
            return;
        }

        /// <summary>
        /// Увелечение видимости
        /// </summary>
        private void ShowingHandler(float deltaTime)
        {
            // Меняем время и прозрачность
            normalizeHandlerTime += deltaTime * handlersSpeed;
            // Alpha tracks the timer directly and stops once it passes 1; CanvasGroup clamps the
            // overshoot.
            canvasGroup.alpha = normalizeHandlerTime;

            // Завершение
            if (normalizeHandlerTime > 1f)
                updateHandler = null;
        }

        /// <summary>
        /// Уменьшение видимости
        /// </summary>
        private void HidingHandler(float deltaTime)
        {
            // Если alpha == 0, то выходим из цикла обработчика
            if (canvasGroup.alpha <= 0f)
            {
                updateHandler = null;
                return;
            }

            // Уменьшаем непрозрачность
            normalizeHandlerTime += deltaTime * handlersSpeed;
            canvasGroup.alpha = 1f - normalizeHandlerTime;
        }
    }
}

/*
 * Shows short, fading text messages in one panel placed near the top of the given parent. A
 * CanvasGroup controls its visibility. Initialize builds the panel once, and then each
 * ShowNotification call replaces the text and restarts a fade in, hold and fade out coroutine. A
 * new message cuts off the old one, so only one shows at a time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MapNotificationSystem : MonoBehaviour
{
    private GameObject _notificationPanel;
    private Text _notificationText;
    private CanvasGroup _canvasGroup;
    private Coroutine _currentNotification;
    
    public void Initialize(Transform parent)
    {
        CreateNotificationUI(parent);
    }
    
    private void CreateNotificationUI(Transform parent)
    {
        // Panel de notification principal
        _notificationPanel = new GameObject("NotificationPanel");
        // Uses local layout values. Setting the parent before the layout fields are set keeps them
        // relative to the map UI.
        _notificationPanel.transform.SetParent(parent, false);
        
        _canvasGroup = _notificationPanel.AddComponent<CanvasGroup>();
        // The panel starts transparent and stays active, so its visibility comes only from the
        // CanvasGroup alpha. It never takes clicks, so they reach the UI beneath it.
        _canvasGroup.alpha = 0f;
        _canvasGroup.blocksRaycasts = false;
        
        // Background semi-transparent
        var bgImage = _notificationPanel.AddComponent<Image>();
        bgImage.color = new Color(0.1f, 0.1f, 0.2f, 0.9f);
        
        // Border lumineux
        var borderGo = new GameObject("Border");
        borderGo.transform.SetParent(_notificationPanel.transform, false);
        var borderImage = borderGo.AddComponent<Image>();
        borderImage.color = new Color(1f, 0.8f, 0.4f, 0.6f);
        
        var borderRect = borderGo.GetComponent<RectTransform>();
        borderRect.anchorMin = Vector2.zero;
        borderRect.anchorMax = Vector2.one;
        borderRect.offsetMin = new Vector2(-2, -2);
        borderRect.offsetMax = new Vector2(2, 2);
        
        // Position en haut de l'écran
        var panelRect = _notificationPanel.GetComponent<RectTransform>();
        // Anchors form a band from 90% to 95% of the parent's height at the horizontal center.
        // Adding sizeDelta makes the panel 400 wide and 5% of the parent's height plus 50 tall.
        panelRect.anchorMin = new Vector2(0.5f, 0.9f);
        panelRect.anchorMax = new Vector2(0.5f, 0.95f);
        panelRect.sizeDelta = new Vector2(400, 50);
        
        // Texte de notification
        var textGo = new GameObject("NotificationText");
        textGo.transform.SetParent(_notificationPanel.transform, false);
        
        _notificationText = textGo.AddComponent<Text>();
        _notificationText.font = Resources.GetBuiltinResource<Font>("Arial.ttf");
        _notificationText.fontSize = 14;
        _notificationText.color = Color.white;
        _notificationText.alignment = TextAnchor.MiddleCenter;
        _notificationText.fontStyle = FontStyle.Bold;
        
        var textRect = textGo.GetComponent<RectTransform>();
        textRect.anchorMin = Vector2.zero;
        textRect.anchorMax = Vector2.one;
        textRect.offsetMin = new Vector2(10, 5);
        textRect.offsetMax = new Vector2(-10, -5);

        _notificationPanel.SetActive(true);
    }
    
    public void ShowNotification(string message, float duration = 2f)
    {
        // The running coroutine is stopped, so a new message restarts from the fade in. Alpha
        // drops from its current value to 0 on the next frame.
        if (_currentNotification != null)
        {
            StopCoroutine(_currentNotification);
        }
        
        _notificationText.text = message;
        _currentNotification = StartCoroutine(ShowNotificationCoroutine(duration));
    }
    
    private IEnumerator ShowNotificationCoroutine(float duration)
    {
        // Fade in
        var fadeInTime = 0.3f;
        var elapsed = 0f;
        
        while (elapsed < fadeInTime)
        {
            elapsed += Time.unscaledDeltaTime;
            _canvasGroup.alpha = Mathf.Lerp(0f, 1f, elapsed / fadeInTime);
            yield return null;
        }
        
        _canvasGroup.alpha = 1f;
        
        // Attendre
        yield return new WaitForSecondsRealtime(duration - fadeInTime - 0.5f);
        
        // Fade out
        var fadeOutTime = 0.5f;
        elapsed = 0f;
        
        while (elapsed < fadeOutTime)
        {
            elapsed += Time.unscaledDeltaTime;
            _canvasGroup.alpha = Mathf.Lerp(1f, 0f, elapsed / fadeOutTime);
            yield return null;
        }
        
        _canvasGroup.alpha = 0f;
        // Clearing the handle means a later ShowNotification does not try to stop a coroutine that
        // has already finished.
        _currentNotification = null;
    }
}

/*
 * Floating damage number. Create instantiates the popup prefab from GameManagerConfig under a
 * canvas and calls Setup. Update then moves the popup upward with a decaying speed, grows it for
 * the first half second and shrinks it afterward. Once the one-second timer runs out, it fades the
 * alpha at 3 per second until the object destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class DamagePopUp : MonoBehaviour
{
    private const float DISAPPEAR_TIMER_MAX = 1f;

    private Text m_DamageText;
    private float m_DisappearTimer;
    private Color m_TextColor;
    private Vector3 m_MoveVector;

    private void Awake()
    {
        m_DamageText = transform.GetComponent<Text>();
    }

    public void Setup(float a_DamageAmount)
    {
        // F0 formats with no decimals, so a damage of 12.6 shows as 13.
        m_DamageText.text = a_DamageAmount.ToString("F0");
        // Keeps the starting color so that the fade only changes its alpha.
        m_TextColor = m_DamageText.color;
        m_DisappearTimer = DISAPPEAR_TIMER_MAX;

        m_MoveVector = Vector3.up * 5f;
    }

    private void Update()
    {
        transform.position += m_MoveVector * Time.deltaTime;
        // Removing 8 times the vector per second decays the speed; at 60 fps each frame keeps
        // about 87% of the previous speed.
        m_MoveVector -= m_MoveVector * 8f * Time.deltaTime;

        if (m_DisappearTimer > DISAPPEAR_TIMER_MAX * .5f)
        {
            float increaseScaleAmount = .01f;
            transform.localScale += Vector3.one * increaseScaleAmount * Time.deltaTime;
        }
        else
        {
            float decreaseScaleAmount = .01f;
            transform.localScale -= Vector3.one * decreaseScaleAmount * Time.deltaTime;
        }

        m_DisappearTimer -= Time.deltaTime;
        // After the timer passes zero, alpha drops by 3 per second, so a fully opaque text fades
        // out in about a third of a second.
        if (m_DisappearTimer < 0)
        {
            float disappearSpeed = 3f;
            m_TextColor.a -= disappearSpeed * Time.deltaTime;
            m_DamageText.color = m_TextColor;
            if (m_TextColor.a < 0)
            {
                Destroy(gameObject);
            }
        }

    }

    public static DamagePopUp Create(GameObject a_Canvas, float a_DamageAmount)
    {
        Transform damagePopUpTransform = Instantiate((Engine.m_GameManager.m_Config as GameManagerConfig).m_DamagePopUp, a_Canvas.transform.position, a_Canvas.transform.rotation);
        // Setting the parent after spawning at the canvas position keeps the popup at that
        // position as a child of the canvas.
        damagePopUpTransform.parent = a_Canvas.transform;

        DamagePopUp damagePopUp = damagePopUpTransform.GetComponent<DamagePopUp>();
        damagePopUp.Setup(a_DamageAmount);

        return damagePopUp;
    }
}

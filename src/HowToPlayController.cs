/*
 * Runs the tutorial screen, where a monkey points at an item and then takes it. Init resets both
 * items and hides the monkey. MonkeySetTarget places and tilts the monkey over an item and rotates
 * it; when the rotation ends, it either enables the dog's item or, after TrainingBeforeGame, ends
 * the tutorial and opens the game screen. MonkeyCatchItem then attaches the matching item to the
 * monkey.
 */
using UnityEngine;

public class HowToPlayController : BaseController
{
    public static HowToPlayController Instance;

    public HowToPlayItem item_for_dog;
    public HowToPlayItem item_for_monkey;

    public Transform monkey;

    public AudioClip monkey_show;
    public AudioClip monkey_take;

    bool monkey_left_side;
    HowToPlayItem target_item;


    /// <summary>
    /// Set by TrainingBeforeGame and cleared in Release, so it lasts for one visit to this screen.
    /// </summary>
    bool before_game;

    void Awake()
    {
        Instance = this;
    }

    public override void Init()
    {
        item_for_dog.Init();
        item_for_monkey.Init();

        item_for_dog.gameObject.SetActive(true);
        item_for_monkey.gameObject.SetActive(false);

        InitMonkey();
    }

    public void TrainingBeforeGame()
    {
        before_game = true;
    }


    /// <summary>
    /// Vertical world offset between the monkey and its target item, used both to place the monkey
    /// and to hang the caught item below it.
    /// </summary>
    float height = 8;
    public void InitMonkey()
    {
        SetMonkeySide(false);
        monkey.gameObject.SetActive(false);
    }

    public void SetMonkeySide(bool _left)
    {
        monkey_left_side = _left;

        Vector3 p = monkey.localScale;
        // Mirrors the monkey by negating its x scale; the tilt and rotation signs in
        // MonkeySetTarget follow the same flag.
        p.x = monkey_left_side ? -1 : 1;
        monkey.localScale = p;

    }

    //проверка типа тренировки
    public bool IsBeforeGame()
    {
        return before_game;
    }

    //показывает мартышке на объект
    public void MonkeySetTarget(HowToPlayItem item)
    {
        monkey.gameObject.SetActive(true);
        target_item = item;

        Vector3 p = monkey.position;
        p.y = item.transform.position.y + height;
        monkey.position = p;

        Vector3 angles = monkey.rotation.eulerAngles;

        // Starting tilt is 45 degrees on the right side and -45 on the left, and the rotation
        // below goes the opposite way by 120.
        angles.z = monkey_left_side ? -45 : 45;
        monkey.rotation = Quaternion.Euler(angles);

        AudioController.PlaySound(monkey_show);

        //показать триггер
        Callback OnEnd = () =>
        {
            if (before_game)
            {
                // если идет тренинг перед играми, потом показывать триггеры мартышки не будем
                monkey.gameObject.SetActive(false);

                target_item.Init();
                target_item.EnableItem (false, true);
                GameManager.Instance.LayoutTransition(GameManager.Scenes.Playground);

                PlayerPrefs.SetInt("training", 0);
            }
            else
            {
                EnableItemForDog(true);
            }
        };

        GEffects.Rotate(monkey.gameObject, 2, monkey_left_side ? 120 : -120, 0, null, OnEnd);
    }

    // ловит тригер нужный
    // тригера принадлежат таргету мартышки, 
    //значит у нас только один вариант для каждой из них
    public void MonkeyCatchItem(HowToPlayItem item)
    {
        // если сработавший тригер принадлежит мартышкиному таргету
        if (target_item.Equals(item))
        {
            Vector3 item_angles = item.transform.rotation.eulerAngles;

            // Parenting to the monkey makes the item move with it, so scale and rotation are set
            // again afterwards.
            item.transform.parent = monkey;

            Vector3 pos = monkey.transform.position - new Vector3(0, height);
            item.transform.position = pos;

            Vector3 scale = Vector3.one;

            if (monkey_left_side)
            {
                scale.x = -1;
                // The monkey's x scale is -1 on the left side, so the item's z angle is mirrored:
                // 30 becomes 330.
                item_angles.z = 360 - item_angles.z;
            }

           
            item.transform.localScale = scale;
            item.transform.rotation = Quaternion.Euler(item_angles);

            AudioController.PlaySound(monkey_take);
        }
    }

    public void EnableItemForDog(bool enable)
    {
        // The item is reset before its hint and active state are switched.
        item_for_dog.Init();
        item_for_dog.EnableHint(enable);
        item_for_dog.EnableItem(enable);
    }

    public void EnableItemForMonkey(bool enable)
    {
        item_for_monkey.Init();
        item_for_monkey.EnableHint(enable);
        item_for_monkey.EnableItem(enable);
    }

    public override void Release()
    {
        before_game = false;
    }

    public override void Process()
    {

    }
}

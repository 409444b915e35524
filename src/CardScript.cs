/*
 * Drives one card in a spinning column. Each card steps down one card height per tween and starts
 * the next step from OnComplete, so the spin goes on until the owning StackScript allows a stop. A
 * card that passes the bottom slot jumps back to the stack's TopPos with a random sprite. Once
 * stopping is allowed, the card returns to the top, slides down to its original slot and shows the
 * sprite for TypeOfCard. The column length for every column is read from
 * MachineController.curMachine.AllCardsList[0], and the last card to settle triggers the
 * stack-stopped feedback.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
public class CardScript : MonoBehaviour
{
    public CardType TypeOfCard;
    public int VectorIndex;
    /// <summary>
    /// Slot index captured in Start; the stop animation moves the card down this many steps from
    /// the top.
    /// </summary>
    private int _oriIndex;
    public Image CardImage;

    private CardsImagesSetting _cardsImages;
    private StackScript _stackScript;
    private Vector2 _topPos;
    private float _animaSpeed;
    private float _oneHeight;

    void Awake()
    {
        _cardsImages = GetComponentInParent<CardsImagesSetting>();
        _stackScript = GetComponentInParent<StackScript>();
        _topPos = GetComponentInParent<StackScript>().TopPos;
        // Card height in local units, which is also the distance of every step.
        _oneHeight = GetComponent<RectTransform>().rect.height;
    }

    void Start()
    {
        _animaSpeed = MachineController.curMachine.AnimaSpeed;
        _oriIndex = VectorIndex;
        SetRandomCardImage();
        // Rerolls once if the first roll hit the list's first sprite, so that sprite starts less
        // often: with 14 sprites its odds fall from 1/14 to 1/196.
        if (CardImage.sprite == _cardsImages.CardsImagesList[0])
        {
            SetRandomCardImage();
        }
    }

    /// <summary>
    /// 每列卡牌的动画
    /// </summary>
    public void CardAnima()
    {
        // Relative move of one card height lasting 1/AnimaSpeed seconds, so an AnimaSpeed of 8
        // gives 0.125 s per step. Step runs on completion and starts the next move, so each card
        // keeps its own chain of tweens.
        transform.DOLocalMoveY(-_oneHeight, 1f / _animaSpeed).SetRelative(true).SetEase(Ease.Flash).OnComplete(Step);
    }

    void Step()
    {
        // All three must hold to stop: the stack no longer animates, this card has reached the
        // last index, and the stack's CanDoStop agrees. Otherwise the card keeps cycling, so a
        // stop can only begin at the wrap point.
        if (!_stackScript.CanAnima && VectorIndex >= MachineController.curMachine.AllCardsList[0].Count - 1 && _stackScript.CanDoStop())
        {
            transform.localPosition = _topPos;
            CardAnima_Stop();
            VectorIndex = _oriIndex;
            SetRealCardImage();
        }
        else
        {
            if (VectorIndex < MachineController.curMachine.AllCardsList[0].Count - 1)
            {
                VectorIndex++;
                CardAnima();
            }
            else
            {
                // Wrap: with 5 rows, a card at index 4 jumps to the top, becomes index 0 and gets
                // a fresh random sprite.
                transform.localPosition = _topPos;
                VectorIndex = 0;
                SetRandomCardImage();
                CardAnima();
            }
        }
    }

    void CardAnima_Stop()
    {
        // Chains _oriIndex steps, each 1.2 times slower than a spin step, so a card whose slot is
        // 3 moves down three card heights from the top and lands in place.
        Sequence temp = DOTween.Sequence();
        for (int i = 0; i < _oriIndex; i++)
        {
            temp.Append(transform.DOLocalMoveY(-_oneHeight, 1f / _animaSpeed * 1.2f).SetRelative(true));
        }
        temp.OnComplete(() =>
        {
            // Every card reports to CompleteStack. Only the card whose sibling index is the last
            // row bounces the column 20 units down and back, fires Dele_OnStackStop and plays the
            // stop sound, so this happens once per column.
            MachineController.curMachine.CompleteStack();
            if (transform.GetSiblingIndex() == MachineController.curMachine.AllCardsList[0].Count - 1)
            {
                transform.parent.DOLocalMoveY(-20, 0.08f).SetRelative(true).SetLoops(2, LoopType.Yoyo);
                if (MachineController.curMachine.Dele_OnStackStop != null)
                {
                    MachineController.curMachine.Dele_OnStackStop(this);
                }
                AudioManager.Instance().PlayEffectFromRes("Sound/Clip/cardStop", false);
            }
        });
    }

    public void SetRandomCardImage()
    {
        // Integer Random.Range excludes the upper bound, so every index in the list can come out;
        // the list must not be empty.
        int randomIndex = UnityEngine.Random.Range(0, _cardsImages.CardsImagesList.Count);
        CardImage.sprite = _cardsImages.CardsImagesList[randomIndex];
    }

    public void SetRealCardImage()
    {
        // Shows the sprite for the card's actual type; a type with no case leaves the current
        // sprite unchanged.
        switch (TypeOfCard)
        {
            case CardType.Type_A:CardImage.sprite = _cardsImages.s_Type_A;break;
            case CardType.Type_K:CardImage.sprite = _cardsImages.s_Type_K;break;
            case CardType.Type_Q:CardImage.sprite = _cardsImages.s_Type_Q;break;
            case CardType.Type_J:CardImage.sprite = _cardsImages.s_Type_J;break;
            case CardType.Type_10:CardImage.sprite = _cardsImages.s_Type_10;break;
            case CardType.Type_One:CardImage.sprite = _cardsImages.s_Type_One;break;
            case CardType.Type_Two:CardImage.sprite = _cardsImages.s_Type_Two;break;
            case CardType.Type_Three:CardImage.sprite = _cardsImages.s_Type_Three;break;
            case CardType.Type_Four:CardImage.sprite = _cardsImages.s_Type_Four;break;
            case CardType.Type_Five:CardImage.sprite = _cardsImages.s_Type_Five;break;
            case CardType.Wild:CardImage.sprite = _cardsImages.s_Wild;break;
            case CardType.FreeSpin:CardImage.sprite = _cardsImages.s_FreeSpin;break;
            case CardType.Bonus:CardImage.sprite = _cardsImages.s_Bonus;break;
            case CardType.Scroll:CardImage.sprite = _cardsImages.s_Scroll;break;
            case CardType.Jackpot:CardImage.sprite = _cardsImages.s_Jackpot;break;
        }
    }
}

/*
 * Runs a memory card game: it deals painting sprites to cards, tracks the cards currently face up
 * and scores pairs. Each reveal goes through ShowCard, which appends to visibleCards and runs
 * CheckPair. A matching pair earns a point and is removed at once, while a mismatch stays face up
 * for a second before WaitSecond hides both, and during that wait CanCoverAnotherPair returns
 * false. MovesLeft and Points live on MemoGameController, and RestartGame resets the list, the
 * painting counters and the cards.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MemoTextureManager : MonoBehaviour
{
    private static MemoTextureManager _Instance;

    public List<Painting> Paintings;
    public List<CardOnScreen> Cards;
    public List<Sprite> Covers;
    public AudioClip correctPairSound;

    private List<GameObject> visibleCards;

    public static MemoTextureManager Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = FindObjectOfType<MemoTextureManager>();
            }
            return _Instance;
        }
    }

    void Awake()
    {
        if (_Instance == null)
        {
            _Instance = this;
        }
        else if (this != _Instance)
        {
            Destroy(this.gameObject);
        }
    }

    public Sprite CurrentCover
    {
        get { return Covers[0]; }
    }

    public bool UncoveredAllCards
    {
        get
        {
            // True when no Card object in Cards is active.
            IEnumerable<CardOnScreen> hiddenCards = Cards.Where(c => c.Card.activeSelf == true);
            if (hiddenCards.Count() == 0)
            {
                return true;
            }
            return false;
        }
    }
    // Use this for initialization
    void Start()
    {
        visibleCards = new List<GameObject>();
    }

    // Update is called once per frame
    void Update()
    {

    }


    public void ShowCard(GameObject card)
    {
        visibleCards.Add(card);
        CheckPair();
    }

    private void CheckPair()
    {
        // With one card up this charges a move, and with two the even branch below charges one, so
        // each reveal costs one move.
        if (visibleCards.Count != 2)
        {
            MemoGameController.Instance.MovesLeft -= 1;
        }
        if (visibleCards.Count % 2 == 0)
        {
            // Cards pair up when their MemoCardController SpriteName values are equal.
            if (visibleCards[0].GetComponent<MemoCardController>().SpriteName == visibleCards[1].GetComponent<MemoCardController>().SpriteName)
            {
                MemoGameController.Instance.Points += 1;
                // Walking backward lets RemoveAt run inside the loop without skipping an entry;
                // the correct sound plays once per card.
                for (int i = visibleCards.Count - 1; i >= 0; i--)
                {
                    visibleCards[i].GetComponent<MemoCardController>().PlayAnimation();
                    PlayCorrectSound();

                    visibleCards.RemoveAt(i);
                }
            }
            else
            {
                StartCoroutine(WaitSecond());
            }
            MemoGameController.Instance.MovesLeft -= 1;
        }
    }

    public void HideCard()
    {
        Debug.Log("ukrywam KARTY");
        // Expects exactly two entries, indices 1 and 0, as a mismatch leaves them.
        for (int i = 1; i >= 0; i--)
        {
            visibleCards[i].GetComponent<MemoCardController>().HideCard();
            visibleCards.RemoveAt(i);
        }
    }

    private System.Collections.IEnumerator WaitSecond()
    {
        Debug.Log("WAIT");
        yield return new WaitForSeconds(1f);
        HideCard();
    }

    public int GetActiveCards()
    {
        int activeCards = 0;
        foreach (CardOnScreen cardOnScreen in Cards)
        {
            if (cardOnScreen.Card.activeSelf)
            {
                activeCards++;
            }
        }
        return activeCards;
    }

    public bool CanCoverAnotherPair()
    {
        if (visibleCards.Count < 2)
        {
            return true;
        }
        return false;
    }

    public int GetFrontedCards()
    {
        int FrontedCards = 0;
        foreach (CardOnScreen cardOnScreen in Cards)
        {
            if (!cardOnScreen.Card.GetComponent<MemoCardController>().HiddenFront)
            {
                FrontedCards++;
            }
        }
        return FrontedCards;
    }

    public Sprite GetSpritePainting(GameObject g)
    {
        // Once its Counter passes 1 a painting is no longer picked, so from zero each painting
        // goes to at most two cards.
        IEnumerable<Painting> possiblePaintings = Paintings.Where(p => p.Counter <=1);
        // Random.Range with ints excludes its maximum: with 3 candidates the index is 0 to 298,
        // and dividing by 100 and flooring gives 0, 1 or 2.
        int index = Random.Range(0, (100 * (possiblePaintings.Count() - 1)) + 99);

        int i = Mathf.FloorToInt(index / 100f);
        Debug.Log(i + " " + possiblePaintings.ToList().Count);
        Painting p = possiblePaintings.ToList()[i];

        p.Counter++;

        // The raised counter is stored back into the Paintings slot whose sprite name matches.
        for (int a = 0; a < Paintings.Count; a++)
        {
            if (Paintings[a].Sprite.name == p.Sprite.name)
            {
                Paintings[a] = p;
                break;
            }
        }

        return p.Sprite;


    }

    public void RestartGame()
    {
        // A mismatched pair still waiting to turn back would index the emptied list.
        StopAllCoroutines();
        visibleCards = new List<GameObject>();
        this.EnableCards();

        for (int i = 0; i < Paintings.Count; i++)
        {
            Painting p = Paintings[i];
            p.Counter = 0;
            Paintings[i] = p;
        }


        for (int i = 0; i < Cards.Count; i++)
        {
            CardOnScreen c = Cards[i];
            c.Card.GetComponent<MemoCardController>().RestartGame();
            Cards[i] = c;
        }
    }

    public void DisableCards()
    {
        // Turning off each Button component stops clicks on all cards without hiding them.
        for (int i = 0; i < Cards.Count; i++)
        {
            Cards[i].Card.GetComponent<UnityEngine.UI.Button>().enabled = false;
        }
    }

    public void EnableCards()
    {
        for (int i = 0; i < Cards.Count; i++)
        {
            Cards[i].Card.GetComponent<UnityEngine.UI.Button>().enabled = true;
        }
    }

    private void PlayCorrectSound()
    {
        GetComponent<AudioSource>().PlayOneShot(correctPairSound);
    }
}

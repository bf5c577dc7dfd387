/*
 * A hideable button that, when pressed, opens a dialogue showing a randomly chosen short
 * conversation and then slides itself away. Start fills a fixed table of conversations. OnPress
 * picks one entry, hands it to a new dialogue, and starts a coroutine that removes the dialogue
 * once it reports that it is done.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class IncomingCallIndicator : HidingButton {

	public Dialogue tweetDialoguePrefab;
	
	/// <summary>
	/// Each outer entry is one conversation, and each inner list holds its lines in display order.
	/// Every entry has the same chance of being picked.
	/// </summary>
	private List<List<Dialogue.Definition>> definitions;
	
	public override void Start(){
		
		// The base Start runs first so the button begins at its hidden position before the table
		// is built.
		base.Start();
	
		// Built fresh in Start. GetTweetConversation depends on it, so OnPress must not run before
		// Start.
		definitions = new List<List<Dialogue.Definition>>();
		
		SetUpTweets();
	}
	
	/// <summary>
	/// Appends the conversations in order, so the numbered comments are their list indices, 0 to
	/// 63. Every line from the Girl speaker passes true as the third argument, and Boy lines pass
	/// nothing.
	/// </summary>
	void SetUpTweets(){

		//0
		List<Dialogue.Definition> conversation = new List<Dialogue.Definition>();
		// Entries 0 to 54 each hold a single line.
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "that was one mad cow #zombieminesweeper", true));
		definitions.Add(conversation);
		//1		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "mmmmm.... zombie burgers http://game.example/play", true));
		definitions.Add(conversation);
		//2		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "zombie cows?  udderly ridiculous, @zm_boy", true));
		definitions.Add(conversation);
		//3		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "hello kitty... *squish* lol! #zombieminesweeper", true));
		definitions.Add(conversation);
		//4		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "I'm more of a 'zombie cat person' myself, @zm_boy", true));
		definitions.Add(conversation);
		//5		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "snail fail! http://game.example/play", true));
		definitions.Add(conversation);
		//6		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "um @zm_boy, don't those snails seem rather large?", true));
		definitions.Add(conversation);
		//7		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "zombie snail slime...gross x2 #zombieminesweeper", true));
		definitions.Add(conversation);
		//8		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "all dogs go to heaven... even zombie dogs... right @zm_boy ?", true));
		definitions.Add(conversation);
		//9		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "I always thought small dogs where annoying http://game.example/play #zombiedogs", true));
		definitions.Add(conversation);
		//10		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "I'm more of a 'zombie dog person' myself, @zm_boy", true));
		definitions.Add(conversation);
		//11		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "gross.  i knew i hated mushrooms for a reason, @zm_boy  #mushrooms", true));
		definitions.Add(conversation);
		//12		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "huh, a zombie chicken...now THAT's clever ;) http://game.example/play", true));
		definitions.Add(conversation);
		//13		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "I think Ill call them Angry Chicks!  #zombieminesweeper", true));
		definitions.Add(conversation);
		//14		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "hey @zm_boy, these chicks are angrier than a women's studies class", true));
		definitions.Add(conversation);
		//15		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "tree hugger?  tree slugger.  peace out, zombie stump http://game.example/play", true));
		definitions.Add(conversation);
		//16
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "Zombie rats are actually kinda cute http://game.example/play", true));
		definitions.Add(conversation);
		//17		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "boing, boing, SPLAT! hahahahhaha! http://game.example/play #zombiebunnies", true));
		definitions.Add(conversation);
		//18		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "this is pretty rad: http://game.example/play #zombieminesweeper", true));
		definitions.Add(conversation);
		//19		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "blood red is so my colour, @zm_boy", true));
		definitions.Add(conversation);
		//20		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "zombie mush FTW #zombieminesweeper", true));
		definitions.Add(conversation);					
		//21		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "can't talk @zm_boy... killing zombies", true));
		definitions.Add(conversation);
		//22		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "Hey @zm_boy glad you don't have facetime... i'm kinda messy right now", true));
		definitions.Add(conversation);
		//23		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "there aren't enough flowers in the world to make up for this crap, @zm_boy", true));
		definitions.Add(conversation);
		//24		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "just call me... scruffy the zombie slayer? #zombieminesweeper", true));
		definitions.Add(conversation);
		//25		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "bring it, zombies! i'm feeling guts-y today! http://game.example/play", true));
		definitions.Add(conversation);
		//26		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "I don't support the use of landmines, but it's ok to use them against zombies, right? http://game.example/play", true));
		definitions.Add(conversation);
		//27		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "Does it make me a bad person to kill animals that are already dead? #zombieminesweeper", true));
		definitions.Add(conversation);
		//28		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "I kinda get butterflies in my stomach when a zombie wonders onto a landmine...is that strange? #zombieminesweeper", true));
		definitions.Add(conversation);
		//29		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "hey @zm_boy I think you need to see this....http://game.example/play", true));
		definitions.Add(conversation);
		//30		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "I love you @zm_boy but this is ridiculous", true));
		definitions.Add(conversation);
		//31		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "dear zombies... FU  http://game.example/play", true));
		definitions.Add(conversation);
		//32		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "tee hee, this time it's the ZOMBIE that's everywhere! http://game.example/play", true));
		definitions.Add(conversation);
		//33		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "brb.  putting the undead to bed. #zombieminesweeper", true));
		definitions.Add(conversation);
		//34		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "hey @zm_boy, do zombie guts stain? #drycleaning ", true));
		definitions.Add(conversation);
		//35		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "is today a monday?  â€˜cus it SUCKS, @zm_boy  #ihatemondays #ihatezombies #ihatezombiemondays", true));
		definitions.Add(conversation);
		//36		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "#zombies are people too.  unless they're dogs, or cats, or rats, or foxes, or bears, or mushrooms...http://game.example/play", true));
		definitions.Add(conversation);
		//37		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "hey #zombies... eat me http://game.example/play", true));
		definitions.Add(conversation);
		//38		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "exploding #zombies in the night sky...  kind of like fireworks.  but messier.  #zombieminesweeper", true));
		definitions.Add(conversation);
		//39		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "rats, bears, tree stumps, whatever... as long as there's no zombie spiders, i feel pretty ok about this, @zm_boy ", true));
		definitions.Add(conversation);
		//40		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "kinemortophobia = fear of #zombies.  think i just cured mine. http://game.example/play", true));
		definitions.Add(conversation);
		//41		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "hey @zm_boy is that a brain in your pocket, or are you just happy to see me? ", true));
		definitions.Add(conversation);
		//42		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "wow.  get an afterlife.  http://game.example/play", true));
		definitions.Add(conversation);
		//43		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "my shotgun = the gift that keeps on giving http://game.example/play #sorryconveniencestoredude", true));
		definitions.Add(conversation);
		//44		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "is this MY boom stick? @zm_boy ", true));
		definitions.Add(conversation);
		//45		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "is this MY boom stick? http://game.example/play #evildead", true));
		definitions.Add(conversation);
		//46		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "Sweet, a thing-a-ma-gig! #zombieminesweeper", true));
		definitions.Add(conversation);
		//47		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "My mother always told me NOT to talk to strangers in a van, but how about if it has a wicked airbrush mural on it? http://game.example/play", true));
		definitions.Add(conversation);
		//48		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "Come get some! - I had to say it :) http://game.example/play", true));
		definitions.Add(conversation);
		//49		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "no @zm_boy to be seen.  Looks like it's just me and the zombies tonight :(", true));
		definitions.Add(conversation);
		//50		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "I may have died...but i'll be back #zombieminesweeper", true));
		definitions.Add(conversation);
		//51		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "Do you believe in reincarnation @zm_boy? ", true));
		definitions.Add(conversation);
		//52		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "Relax dude, it's just a game http://game.example/play  #winning ", true));
		definitions.Add(conversation);
		//53		
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "It's all good...I'm not ACTUALLY dead @zm_boy", true));
		definitions.Add(conversation);
		//54		
		conversation = new List<Dialogue.Definition>();		
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "It's better to blow up than fade away http://game.example/play", true));
		definitions.Add(conversation);
		//55
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "yo dog i herd u like zombies, @zm_boy ", true));
		// Entries 55 to 61 are two-line exchanges, shown in the order they are added.
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Boy, "you heard wrong :S, @zm_girl "));		
		definitions.Add(conversation);
		//56
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "hey @zm_boy wish you were here.  this is mineblowing. http://game.example/play", true));
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Boy, "yo @zm_girl gtg. I'm sweeping up zombie trash"));		
		definitions.Add(conversation);
		//57
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "question @zm_boy, if a zombie tree gets blown up by a landmine in a deserted forest during a zombie apocalypse - does anybody hear?", true));
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Boy, "@zm_girl probably only other zombie trees.  not sure if that counts or not? "));		
		definitions.Add(conversation);
		//58
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "kinda wish that this whole zombie thing would go back underground, @zm_boy ", true));
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Boy, "yeah, you just can't keep a good zombie down i guess, @zm_girl "));		
		definitions.Add(conversation);
		//59
		conversation = new List<Dialogue.Definition>();
		// This is the only conversation that opens with the Boy speaker.
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Boy, "wow @zm_girl.  tough crowd out here... how are things where you are? "));
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "@zm_boy they only want me for my brains :( #zombiesaresoselfish", true));				
		definitions.Add(conversation);
		//60
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "think i'm almost at the cabin. what's up with you? @zm_boy", true));
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Boy, "oh you know @zm_girl. battling the undead.  just another saturday."));	
		definitions.Add(conversation);
		//61
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "ok bright side @zm_boy: this will make a great story for our grandkids!", true));
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Boy, "yes @zm_girl.  but repopulating the earth will be such a chore ;)"));	
		definitions.Add(conversation);
		//62
		conversation = new List<Dialogue.Definition>();
		// The last two entries go back to a single line.
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "almost at the cabin, can't wait to see you @zm_boy ! xoxoxo", true));
		definitions.Add(conversation);
		//63
		conversation = new List<Dialogue.Definition>();
		conversation.Add(new Dialogue.Definition(Dialogue.Speaker.Girl, "hey @zm_boy, I might have to freshen up.  look like the living dead...", true));
		definitions.Add(conversation);
		
	}
	
	public override void OnPress(){
		
		// Each press creates a new dialogue object, which the coroutine below later removes.
		Dialogue dialogue = (Dialogue) Instantiate(tweetDialoguePrefab);
		
		// The chosen list is passed by reference, so the dialogue receives the shared table entry
		// itself.
		dialogue.SetConverstation(GetTweetConversation(), true);
		// The coroutine runs on this component. Disabling or destroying this object stops it, and
		// the dialogue is then never removed here. Hide only moves the button, so the coroutine
		// keeps running.
		StartCoroutine(ShowDialogue(dialogue));
		
		
		// Hiding right away also makes CheckInput return false, so the button cannot open a second
		// dialogue while it slides out.
		Hide();
		
	}

	IEnumerator ShowDialogue(Dialogue dialogue){
		// Checks once per frame and waits until the dialogue sets done.
		while (!dialogue.done){
			yield return null;
		}
		dialogue.Remove();
	}
	
	List<Dialogue.Definition> GetTweetConversation(){
		// The integer Random.Range excludes its upper bound, so with 64 entries roll runs from 0
		// to 63 and every conversation can be picked.
		int roll = Random.Range(0, definitions.Count);
		return definitions[roll];
	}

}
